/*
 * Collects debugging and UI helpers for a Unity game. The static members log the active scene,
 * print hierarchy paths and component lists, deactivate or retext objects found by path, and poll
 * debug shortcut keys under a shared cooldown; they also call methods on the Android activity. The
 * instance members build RawImage-based images and buttons under a given parent. They rely on the
 * MonoBehaviour passed to the constructor, because the texture-loading coroutine LoadTheImage is
 * started on it. The music buttons toggle AudioListener.volume between 0 and 1 and swap the image
 * to match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
namespace bradaTia {
	// Game manager
	public class gm : MonoBehaviour {
		/// <summary>
		/// Host whose StartCoroutine runs the LoadTheImage coroutines for every object the instance
		/// methods create.
		/// </summary>
		private MonoBehaviour sbMonoBehaviour;
		
		public gm(MonoBehaviour theMonoBehaviour) {
			sbMonoBehaviour = theMonoBehaviour;
		}

		public static void gmst_showNowSencen() {
			Scene scene = SceneManager.GetActiveScene();
			Debug.Log(scene.buildIndex+"=="+"gmst_showNowSencen=="+scene.name);
			Debug.Log(Application.unityVersion+"  ==Application.unityVersion"+"==Application.version=="+Application.version);
		}
		/// <summary>
		/// Cooldown in seconds shared by all gmst_keydown calls; starting at 1 means shortcuts are
		/// ignored for about the first second of calls.
		/// </summary>
		private static float theConTime = 1.0f;
		/// <summary>
		/// Returns the object's full hierarchy path, with "----Text-&gt;" and the text appended
		/// when it has a Text component, e.g. "Canvas/Title----Text-&gt;Hello".
		/// </summary>
		public static string gmst_getThePath(GameObject theGameObject) {
			string result = gmst_getThePath_temp (theGameObject, theGameObject.name);
			
			
			Text textScript = theGameObject.GetComponent<Text>();
			if(textScript!=null){
				result = result + "----Text->"+textScript.text;
			}
			
			
			return result;
		}
		/// <summary>
		/// 获取节点路径_临时方法
		/// </summary>
		private static string gmst_getThePath_temp(GameObject theGameObject, string returnPath) {

			// Each step prepends the parent name and recurses on the parent, ending at the root,
			// whose parent is null.
			Transform theTransform = theGameObject.transform.parent;
			if(theTransform!=null){
				returnPath = theTransform.name +"/"+returnPath;
				returnPath = gmst_getThePath_temp(theTransform.gameObject, returnPath);
			} 
			return returnPath;
		}
		/// <summary>
		///用户自定义
		/// </summary>
		public static void gmst_keydownX(gm_keydown_Action temp) {
			// Checked with GetKey, so the action runs on every call while X is held, with no
			// cooldown.
			if(Input.GetKey(KeyCode.X)){
				temp();
			}
		}
		/// <summary>
		/// 用户固定
		/// </summary>
		public static void gmst_keydown(gm_keydown_Action temp) {
			// Meant to be called once per frame: the timer counts down by frame time, and once it
			// is below zero any held D, P, S or X fires and pushes the timer to 10 seconds. The
			// keys are checked independently, so several held together all fire in the same call.
			// Example: starting from 1.0 at 60 frames per second, the timer goes negative after
			// about 60 calls, and a press then blocks shortcuts for the next 10 seconds.
			theConTime-=Time.deltaTime;
			if(theConTime<0){
				if(Input.GetKey(KeyCode.D)){
					theConTime = 10.0f;
					
					gmst_showAll();
				}
				if(Input.GetKey(KeyCode.P)){
					theConTime = 10.0f;
					
					gmst_showAllPath();
				}
				if(Input.GetKey(KeyCode.S)){
					theConTime = 10.0f;
					
					gmst_showNowSencen();
				}
				//gm按键固定_X
				if(Input.GetKey(KeyCode.X)){
					theConTime = 10.0f;
					
					temp();
				}
				//P 查看当前所有对象
				//S	显示场景详细
			}
		}
		public static void gmst_showAllPath() {
			string thePath = "";
			//获取所有
			int i=0;
			// FindObjectsOfTypeAll also returns inactive objects and loaded assets that are not in
			// a scene, so the listing can include prefabs.
			GameObject[] LifeObjs = Resources.FindObjectsOfTypeAll(typeof(GameObject)) as GameObject[];
			foreach(GameObject go in LifeObjs)
			{
				print(i+"=="+"gmst_showAllPath==>"+gmst_getThePath(go));
				i++;
			}
			Debug.Log("-->"+thePath);
		}
		public static void gmst_showAll() 
		{
			Debug.Log("gmst_showAll-------------->"); 
			string theLogTxt = "";
			GameObject[] LifeObjs = 
				
				//获取所有
				Resources.FindObjectsOfTypeAll(typeof(GameObject)) as GameObject[];
			
			foreach(GameObject LifeObject in LifeObjs)
			{
				// Only UI objects, those with a RectTransform, get a label child, placed at a
				// random local height between -30 and 30 so that labels of stacked objects are
				// offset.
				if(LifeObject.GetComponent<RectTransform>()!=null){
					GameObject NewGameObject=new GameObject("new="+LifeObject.name);
					NewGameObject.transform.parent=LifeObject.transform;
					NewGameObject.transform.localPosition = new Vector3(0,-30+UnityEngine.Random.value*60,0);
					
					
					//加载Text
					NewGameObject.AddComponent<Text>();
					NewGameObject.GetComponent<Text>().text = "=="+LifeObject.name;
					NewGameObject.GetComponent<Text>().color = new Color (1.000f,0.000f,1.00f);
					NewGameObject.GetComponent<Text>().fontSize = 12;
					NewGameObject.GetComponent<Text>().horizontalOverflow = HorizontalWrapMode.Overflow;
					// Uses the first installed OS font at size 20, since a Text created in code
					// has no font assigned.
					NewGameObject.GetComponent<Text>().font = Font.CreateDynamicFontFromOSFont(Font.GetOSInstalledFontNames()[0], 20);
				}
				// Every object's name is appended, UI or not, giving one pipe-separated log line.
				theLogTxt=theLogTxt+"|"+LifeObject.transform.name;
			}
			Debug.Log("-->"+theLogTxt);
			
		}
		public static void gmst_findTheGameObjMiLi(GameObject theGameObj, string theStringObj) {
			// With no parent, the path goes to GameObject.Find, which searches the whole scene but
			// only sees active objects. Otherwise it is resolved under theGameObj with
			// Transform.Find, which also reaches inactive children. Either way, a found object is
			// deactivated.
			if (theGameObj == null) {
				Debug.Log("findTheGameObjMiLi-->willFindThe-->"+theStringObj);
				//查找节点
				GameObject thoFather = GameObject.Find (theStringObj);
				if (thoFather != null) {
					Debug.Log ("findTheGameObjMiLi-->willFindThe-->success");
					thoFather.SetActive (false);
				} else {
					Debug.Log ("findTheGameObjMiLi-->fail-->"+"no GameOBJ-->"+theStringObj);
				}    
			} else {
				Debug.Log("findTheGameObjMiLi-->transform.Find-->willFindThe-->"+theStringObj);
				//查找节点
				Transform theTransform = theGameObj.transform.Find(theStringObj);
				if (theTransform != null) {
					GameObject thoFather = theTransform.gameObject;
					if (thoFather != null) {
						Debug.Log ("findTheGameObjMiLi-->willFindThe-->success");
						thoFather.SetActive (false);
					} 
					else {
						Debug.Log ("findTheGameObjMiLi-->fail-->"+"no GameOBJ-->"+theStringObj);
					}
					
				} else {
					Debug.Log ("findTheGameObjMiLi-->fail-->"+"no GameOBJ-->"+theStringObj);
				}    
				
				
				
			}
		}
		public static void gmst_getTheButtonScript(GameObject the_gameObject) {
			
			// Only persistent listeners, such as those assigned in the Inspector, are listed;
			// listeners added with AddListener at runtime are not counted by
			// GetPersistentEventCount.
			UnityEvent ue = the_gameObject.GetComponent<Button> ().onClick;
			for (int i = 0; i < ue.GetPersistentEventCount (); i++) {
				Debug.Log ("getTheButtonScript-->" + ue.GetPersistentTarget (i) + "." + ue.GetPersistentMethodName (i));
			}

			
		}
		public static void gmst_getGameObjectScript(GameObject the_gameObject) {
			if (the_gameObject == null) {
				Debug.Log ("gm_getGameObjectScript-->fail-->" + "no GameOBJ-->");
			} else {
				// Lists every component, Transform included, each logged through its ToString.
				Component[] theComponent = the_gameObject.transform.GetComponents (typeof(Component));
				for (int m = 0; m < theComponent.Length; m++) {
					Debug.Log ("getGameObjectScript-->" + theComponent [m]);        
				}
			}
		}
		/// <summary>
		/// Sts 设置Text
		/// </summary>
		public static void gmst_findChangeText2(GameObject theGameObj, string theStringObj, string theText,int mode = 0) {
			//预设属性
			Text thoFatherText;
			// Uses the same lookup rule as gmst_findTheGameObjMiLi, where a null parent means a
			// scene-wide search. Each failure logs and returns before any text is changed.
			if (theGameObj == null) {
				Debug.Log("gMi_findChangeText-->willFindThe-->" +
				          theStringObj);
				//查找节点
				GameObject thoFather = GameObject.Find (theStringObj);
				if (thoFather == null) {
					Debug.Log ("gMi_findChangeText-->fail-->no GameOBJ-->" +
					           theStringObj);
					return;
				}
				
				//父节点不为空时，读取文本内容
				thoFatherText = thoFather.GetComponent<Text> ();
				if (thoFatherText == null) {
					Debug.Log ("gMi_findChangeText-->fail-->no Text-->" +
					           theStringObj);
					return;
				}    
			} else {
				Debug.Log("gMi_findChangeText-->transform.Find-->willFindThe-->" +
				          theStringObj);
				//查找节点
				Transform theTransform = theGameObj.transform.Find(theStringObj);
				if (theTransform == null) {
					Debug.Log ("gMi_findChangeText-->fail-->no GameOBJ-->" +
					           theStringObj);
					return;
				}
				
				//父节点不为空时，读取文本内容
				thoFatherText = theTransform.gameObject.GetComponent<Text> ();
				if (thoFatherText == null) {
					Debug.Log ("gMi_findChangeText-->fail-->no Text-->" +
					           theStringObj);
					return;
				}  
			}

			thoFatherText.text = theText;
			// Mode picks the alignment in reading order, 1 to 9 across the upper, middle and lower
			// rows of left, center and right; 5 gives MiddleCenter, while 0 or any other value
			// keeps the current alignment.
			switch (mode) {
			default:
					break;
			case 0:
					break;
			case 1:
					thoFatherText.alignment = TextAnchor.UpperLeft;
					break;
			case 2:
					thoFatherText.alignment = TextAnchor.UpperCenter;
					break;
			case 3:
					thoFatherText.alignment = TextAnchor.UpperRight;
					break;
			case 4:
					thoFatherText.alignment = TextAnchor.MiddleLeft;
					break;
			case 5:
					thoFatherText.alignment = TextAnchor.MiddleCenter;
					break;
			case 6:
					thoFatherText.alignment = TextAnchor.MiddleRight;
					break;
			case 7:
					thoFatherText.alignment = TextAnchor.LowerLeft;
					break;
			case 8:
					thoFatherText.alignment = TextAnchor.LowerCenter;
					break;
			case 9:
					thoFatherText.alignment = TextAnchor.LowerRight;
					break;
			}
		}
		public static void gmst_sendMsgToAndroid(string methodName, string msg = null) {
			Debug.Log("SendMsgToAndroid " + methodName + " and msg is " + msg);
			// Reaches the current Android activity through UnityPlayer and calls the named Java
			// method: with no argument when msg is null, otherwise with msg as its one string
			// argument. The using blocks release the Java references afterwards.
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
					if (msg == null) {
						jo.Call(methodName);
					} else {
						jo.Call(methodName,msg);
					}
				}
			}
		}
		/// <summary>
		/// create操作(图片专属)
		/// </summary>
		public GameObject gm_create(string theName, Transform theParent, Vector3 theLocalPosition, string theUrl) {
			// The texture loads asynchronously, so the returned object shows an empty RawImage
			// until the coroutine finishes.
			GameObject NewGameObjectImage=new GameObject(theName);
			NewGameObjectImage.transform.parent=theParent;
			NewGameObjectImage.transform.localPosition=theLocalPosition;
			//加载Image
			NewGameObjectImage.AddComponent<RawImage>();
			//图片加载
			sbMonoBehaviour.StartCoroutine(LoadTheImage(theUrl, NewGameObjectImage));
			return NewGameObjectImage;
		}
		/// <summary>
		/// create操作(exit按钮按键)
		/// </summary>
		public GameObject gm_create_Button_exit(string theName, Transform theParent, Vector3 theLocalPosition, string theUrl, Vector2 theAnchorMin, Vector2 theAnchorMax) {
			GameObject button_maoerduo=new GameObject(theName);
			button_maoerduo.transform.parent=theParent;
			// Adding RectTransform replaces the plain Transform so that anchors and pivot can be
			// set; localPosition is applied after them.
			button_maoerduo.AddComponent<RectTransform>();
			button_maoerduo.GetComponent<RectTransform>().anchorMin =theAnchorMin;
			button_maoerduo.GetComponent<RectTransform>().anchorMax=theAnchorMax;
			button_maoerduo.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
			button_maoerduo.GetComponent<RectTransform>().localPosition=theLocalPosition;

			//加载Button
			button_maoerduo.AddComponent<RawImage>();

			// Clicking asks the Android activity to run u3dToJava_exit.
			button_maoerduo.AddComponent<Button>().onClick.AddListener(()=>{
				Debug.Log("exit");
				using(AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					using(AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						jo.Call("u3dToJava_exit");
					}
				};
			});
			
			//图片
			sbMonoBehaviour.StartCoroutine(LoadTheImage(theUrl, button_maoerduo));
			//返回操作节点
			return button_maoerduo;
		}
		/// <summary>
		/// create操作(exit按钮按键2)
		/// </summary>
		public GameObject gm_create_Button_exit2(string theName, Transform theParent, Vector3 theLocalPosition, string theUrl, Vector2 theAnchorMin, Vector2 theAnchorMax, gm_keydown_Action temp) {
			GameObject button_maoerduo=new GameObject(theName);
			button_maoerduo.transform.parent=theParent;
			button_maoerduo.AddComponent<RectTransform>();
			button_maoerduo.GetComponent<RectTransform>().anchorMin =theAnchorMin;
			button_maoerduo.GetComponent<RectTransform>().anchorMax=theAnchorMax;
			button_maoerduo.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
			button_maoerduo.GetComponent<RectTransform>().localPosition=theLocalPosition;

			//加载Button
			button_maoerduo.AddComponent<RawImage>();
			// Clicking calls the supplied action with no arguments.
			button_maoerduo.AddComponent<Button>().onClick.AddListener(()=>{
				temp();
			});
			//图片
			sbMonoBehaviour.StartCoroutine(LoadTheImage(theUrl, button_maoerduo));
			//返回操作节点
			return button_maoerduo;
		}
		/// <summary>
		/// create操作
		/// </summary>
		public void gm_create_Button_music(string theName, Transform theParent, Vector3 theLocalPosition, string theUrl, string theUrl2) {
			GameObject button_maoerduo=new GameObject(theName);
			button_maoerduo.transform.parent=theParent;
			button_maoerduo.transform.localPosition=theLocalPosition;
			//加载Button
			button_maoerduo.AddComponent<RawImage>();
			button_maoerduo.AddComponent<Button>().onClick.AddListener(()=>{
				// Toggles on exact equality with 1: any other volume, such as 0.5, becomes 1 and
				// shows theUrl, while 1 becomes 0 and shows theUrl2.
				if(AudioListener.volume==1){
					AudioListener.volume = 0;
					sbMonoBehaviour.StartCoroutine(LoadTheImage(theUrl2, button_maoerduo));
				}
				else {
					AudioListener.volume = 1;
					sbMonoBehaviour.StartCoroutine(LoadTheImage(theUrl, button_maoerduo));
				}
			});
			
			//图片
			//声音开关
			if(AudioListener.volume>0){
				// The starting image follows the current volume: above 0 loads theUrl, and 0 loads
				// theUrl2.
				sbMonoBehaviour.StartCoroutine(LoadTheImage(theUrl, button_maoerduo));

			}else {

				sbMonoBehaviour.StartCoroutine(LoadTheImage(theUrl2, button_maoerduo));

			}
		}
		public GameObject gm_create_Button_music2(string theName, Transform theParent, Vector3 theLocalPosition, Vector2 anchorMin, Vector2 anchorMax, string theUrl, string theUrl2) {
			GameObject NewGameObjectButton=new GameObject(theName);
			NewGameObjectButton.transform.parent=theParent;

			//加载Button
			NewGameObjectButton.AddComponent<RawImage>();
			NewGameObjectButton.AddComponent<Button>().onClick.AddListener(()=>{
				if(AudioListener.volume==1){
					AudioListener.volume = 0;
					sbMonoBehaviour.StartCoroutine(LoadTheImage(theUrl2, NewGameObjectButton));
				}
				else {
					AudioListener.volume = 1;
					sbMonoBehaviour.StartCoroutine(LoadTheImage(theUrl, NewGameObjectButton));
				}
			});
			
			//图片
			//声音开关
			if(AudioListener.volume>0){
				sbMonoBehaviour.StartCoroutine(LoadTheImage(theUrl, NewGameObjectButton));

			}else {

				sbMonoBehaviour.StartCoroutine(LoadTheImage(theUrl2, NewGameObjectButton));	}
			// The RectTransform exists here because adding RawImage added it, so it can be fetched
			// without adding it first.
			NewGameObjectButton.GetComponent<RectTransform>().anchorMin = anchorMin;
			NewGameObjectButton.GetComponent<RectTransform>().anchorMax = anchorMax;
			NewGameObjectButton.transform.localPosition = theLocalPosition;
			//返回操作节点
			return NewGameObjectButton;
		}
		private IEnumerator LoadTheImage(string theUrl, GameObject theGameOBJ) {
			Debug.Log("传入的URL：" + theUrl);
			WWW www = new WWW("jar:file://" + theUrl);
			//在此处会将协同停后，当www返回焦点后再向下执行。      
			yield return www;	
			// On error, the object keeps its previous texture. On success, the texture is applied
			// and SetNativeSize resizes the RectTransform to the texture's pixel size. The request
			// is disposed in both cases.
			if (string.IsNullOrEmpty(www.error)) {
				Texture2D texture = www.texture;
				theGameOBJ.GetComponent<RawImage>().texture =texture;
				theGameOBJ.GetComponent<RawImage>().SetNativeSize();
			}
			www.Dispose();
		}
	}
}
