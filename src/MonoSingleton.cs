/*
 * Gives each subclass T one shared component, reached through the static instance property. The
 * property adopts an existing T in the scene, or otherwise creates a new GameObject carrying T and
 * then calls its Init. Awake also registers the first T that wakes up.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    /// <summary>
    /// 返回单例的实例
    /// </summary>
    public static T instance
    {
        get
        {
            // 如果是空的话，说明脚本还没有挂载
            if (m_Instance == null)
            {
                // 使用泛型参数自动查找或者创建一个对象
                m_Instance = FindObjectOfType(typeof(T)) as T ;
                // Init runs only on this creation path; an instance found in the scene or stored
                // by Awake is returned without it.
                if (m_Instance == null)
                {
                    // 借助辅助方法来创建一个挂载c脚本的对象
                    m_Instance = new GameObject("Singleton of " + typeof(T).ToString(), typeof(T)).GetComponent<T>();
                    // 对脚本进行初始化
                    m_Instance.Init();
                }
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// awake
    /// </summary>
    private void Awake()
    {
        // A later T's Awake leaves the stored reference unchanged.
        if (m_Instance == null)
        {
            m_Instance = this as T;
           
        }
    }

    /// <summary>
    /// 初始化方法，声明为虚方法，在继承类中初始化组件
    /// </summary>
    public virtual void Init() { }

   

    private void OnApplicationQuit()
    {
      
    }

    /// <summary>
    /// 只能用静态方法来传参(T)
    /// </summary>
    protected static T m_Instance;


}
