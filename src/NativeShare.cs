/*
 * Builds a share message from the current or best score, captures the screen, then after a short
 * coroutine delay opens the Android share chooser with the image and text. ShareScreenshotWithText
 * is the entry point; Share does the Java interop and can also be called directly.
 */
using UnityEngine;
using System.Collections;


public class NativeShare : MonoBehaviour
{
    public GameController controller;

	public string ScreenshotName = "CrashyCarsScreenShot.png";

	public void ShareScreenshotWithText(string text)
	{
		
		string screenShotPath =  Application.persistentDataPath +"/"+ ScreenshotName;
		string textToSend = text;
		string subject = "Crashy Cars - Don't crash!";
		
		Application.CaptureScreenshot(ScreenshotName);
		Debug.Log("Screenshot taken "+ screenShotPath);
		
		// A score of zero means there is no current run, so the best score of the current story
		// level is shared instead; for example, score 0 and best 37 give "37!! " followed by the
		// translated text.
		if( controller.score == 0){
			textToSend = SimplePersistent.theSimplePersistent.levels[controller.storyLevelIndex].bestScore +  "!! " + TranslateTable.instance.Translate ( text );
		}
		else{
			textToSend = controller.score +  "!! " + TranslateTable.instance.Translate ( text );
		}
		
		subject = TranslateTable.instance.Translate ( subject );
		
		// The capture writes its file after this call returns, so sharing waits 0.1 seconds for
		// the image to exist.
		StartCoroutine(WaitALittle(0.1f, textToSend, subject));

		Debug.Log("About to start sharing...");
		Debug.Log("share text = " +textToSend);
	}
	
	
	
	
	
	
	IEnumerator WaitALittle(float waitTime, string text, string subject)
	{
		yield return new WaitForSeconds(waitTime);
		Debug.Log("Waiting"+waitTime+"s for file to be ready");
		Share(text,Application.persistentDataPath +"/"+ ScreenshotName,"www.social.example/game",subject,"Crashy Cars");
	}
	
	
	
	public void Share(string shareText, string imagePath,string url, string subject, string title)
	{
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		// The stream extra is a file URI made by prefixing the path, so imagePath must be
		// absolute.
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		
		
		intentObject.Call<AndroidJavaObject>("setType", "image/png");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);
		
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), title);
		
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		// Wrapping the intent in a chooser makes Android show the app picker, titled with the
		// subject, every time.
		AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, subject);
		currentActivity.Call("startActivity",jChooser);
	}

}
