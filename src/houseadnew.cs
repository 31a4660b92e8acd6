/*
 * Downloads a banner ad over HTTP, shows its image on this object's UITexture, and on click
 * fetches a link and opens it. Start launches loadbanner. Clicks do nothing until loadbanner has
 * set bannerurl and loadedinfo. After each click a new banner loads five seconds later.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

[AddComponentMenu("NGUI/Interaction/Button")]
public class houseadnew: UIButtonColor {

public string bannerid = "YOUR_BANNER_ID";

public  int timer;
Texture2D bannerimg;
public int bwidth = 200;
public int bheight = 166;
public float bxp = 0.75f;
public float byp = 0.4f;

string bannerurl;
bool loadedinfo = false;
public bool destroyads;
public List<EventDelegate> onClick = new List<EventDelegate>();
public static UIButton current;

float ratioscale;
float newObjectWidth;
float newObjectHeight;

void Start(){

	// Needs at least four ancestors above this transform, or this line throws.
	transform.parent.parent.parent.parent.name = "housead";
	StartCoroutine(loadbanner());
}




void OnClick () {
	print ("click");
	StartCoroutine(makeclick());
}



IEnumerator loadbanner()
{
	print(" loadhttp://ads.example/md.request.php?s="+bannerid+"&o=YOUR_APP_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid");
	WWW www = new WWW("http://ads.example/md.request.php?s="+bannerid+"&o=YOUR_APP_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid");
	yield return www;
	// The response is split on "-vg-". Field 1 is the click URL and field 2 is the image URL. An
	// error or fewer than three fields ends silently, leaving loadedinfo unchanged.
	string[] arr =www.text.Split(new string[]{"-vg-"}, StringSplitOptions.None);
	if (www.error != null || arr.Length < 3) yield break;
	bannerurl = arr[1];
	print(" load img "+arr[2]);
	www = new WWW(arr[2]);
		// The texture is created only once and is reused on later reloads.
		if (bannerimg == null) bannerimg = new Texture2D(300,250, TextureFormat.DXT1, false);
		yield return www;
		if (www.error != null) yield break;
		www.LoadImageIntoTexture(bannerimg);
		
		print("start " + Screen.width);



	 newObjectWidth = bwidth;
		 newObjectHeight = bheight;

loadedinfo = true;
print("loadbanner");
this.gameObject.GetComponent<UITexture>().mainTexture = bannerimg;
	this.gameObject.GetComponent<UITexture>().Update();
	this.gameObject.GetComponent<UITexture>().depth =1;
	
}


IEnumerator makeclick()
{
	if (!loadedinfo) yield break;
// The response body is opened as a URL only if the request succeeds.
WWW www = new WWW (bannerurl+"&givelink=1");
yield return www;
if (www.error == null) Application.OpenURL(www.text);

	// The reload is scheduled even when the link request failed.
	StartCoroutine(loadnewbanner());
	
			
}

IEnumerator loadnewbanner()
{
yield return new  WaitForSeconds (5);
	StartCoroutine(loadbanner());
}
	
}
