/*
 * A coroutine started once in Start walks through the tutorial indicators. After the apron is
 * picked, the off-screen indicator points at its drop point. Once that point holds an object, it
 * points at the scissor matching Global.hasPremium. All indicators are cleared when that scissor
 * is picked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Greyman;

public class IndicatorControl : MonoBehaviour
{
    public OffScreenIndicator indicatorMgr;
    public Pickable aprin;
    public AdjustingPoint aprinAdjustingPoint;

    public Pickable Razor;
    public Pickable brush;
    public Pickable defaultScissor;
    public Pickable premiumScissor;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Progression());
    }

    IEnumerator Progression()
    {
        yield return new WaitUntil(() => aprin.Picked);
        indicatorMgr.RemoveAll();
        indicatorMgr.AddIndicator(aprinAdjustingPoint.transform, 0);

        // The coroutine moves on as soon as curObj is set, whatever object it holds.
        yield return new WaitUntil(() => aprinAdjustingPoint.curObj != null);

        indicatorMgr.RemoveAll();
        // hasPremium is read only at this moment, so a later change does not switch the indicator.
        if(Global.hasPremium)
        {
            indicatorMgr.AddIndicator(premiumScissor.transform, 0);
            yield return new WaitUntil(() => premiumScissor.Picked);
        }
        else
        {
            indicatorMgr.AddIndicator(defaultScissor.transform, 0);
            yield return new WaitUntil(() => defaultScissor.Picked);
        }

        indicatorMgr.RemoveAll();

        
    }
}
