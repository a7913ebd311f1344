using UnityEngine;

/// <summary>
/// Use this script to record sequential .png files of the gameview during playtest. 
/// Files saved in the ScreenshotVideo folder
/// </summary>

[System.Serializable]
public class screenVideo : MonoBehaviour {

	public  string folder = "ScreenshotVideo";
	public int frameRate = 25;
	public KeyCode screenShotKey;
	string realFolder = string.Empty;
	bool isRecording = false;
	
	public void Start() {
		// set the desired frame rate for the recording
		Time.captureFramerate = frameRate;
	
		// create a folder to store screenshots
		realFolder = folder;
		// Picks the first unused name: folder, then folder1, folder2, and so on.
		for(int i=1; System.IO.Directory.Exists(realFolder); ++i)
    		realFolder = folder+i;
		System.IO.Directory.CreateDirectory(realFolder);
	}
	
	public void Update() {
		
		// The key toggles recording on and off. Time.captureFramerate stays fixed even while
		// recording is off.
		if(Input.GetKeyDown(screenShotKey))
			isRecording = !isRecording;
		if(!isRecording)
			return;
			
		// append the frame number so the images stay in order
		string name = string.Format("{0}/{1:D04} shot.png", realFolder, Time.frameCount);
		// The frame number is padded to four digits, so frame 7 becomes "0007 shot.png". From
		// 10000 on the number gets wider.
		Application.CaptureScreenshot(name);	
	}
	public void Main() {}
}
