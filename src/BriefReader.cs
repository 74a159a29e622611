/*
 * Types a mission title and description onto pairs of GUIText labels one character per tick, wraps
 * the description to 80% of the screen width and plays the AudioSource for each description
 * character. Typing pauses while Persistent.self.secondCamera is enabled. Escape opens the in-game
 * back screen only when both its press and release were seen here.
 */
using UnityEngine;

public class BriefReader : MonoBehaviour {
	public string titleString = "example title";
	public string contentString = "example content";
	
	[HideInInspector]
	private string titleWorking = string.Empty;
	[HideInInspector]
	private string contentWorking = string.Empty;
	
	private AudioSource aSrc;
	
	public string[] t_src;
	public string[] d_src;
	
	public GUIText titleFont;
	public GUIText titleFontb;
	public GUIText contentFont;
	public GUIText contentFontb;
	
	private int titleCount;
	private int contentCount;
	
	private int frameCount;
	
	/// <summary>
	/// Set in Awake, and the static methods reach the instance only through it, so they need an
	/// instance to have woken first.
	/// </summary>
	public static BriefReader self;
	
	private bool escWasDown;
	
	public static void reset() {
		self.frameCount = 0;
		self.contentCount = 0;
		self.titleCount = 0;
	}
	
	/// <summary>
	/// i indexes both t_src and d_src, so both arrays need an entry at i; the reset restarts typing
	/// from the first character.
	/// </summary>
	public static void setValuesForLevel(int i) {
		reset();
		
		self.titleString = "Mission: " + self.t_src[i];
		self.contentString = string.Empty + self.d_src[i];
	}
	
	private void FixedUpdate() {
		if(frameCount % 2 == 0) { //type every second frame.
			if(!Persistent.self.secondCamera.enabled) {
				if(titleCount < titleString.Length) {
					titleCount++;
					titleWorking = string.Empty;
					// Rebuilds the shown prefix from scratch each tick, so titleWorking always
					// holds the first titleCount characters.
					for(int i = 0; i < titleCount; i++) {
						titleWorking += titleString[i];
					}
					
					titleFont.text = titleWorking;
					titleFontb.text = titleWorking;
				}
				
				if(contentCount < contentString.Length) {
					contentCount++;
					contentWorking = string.Empty;
					for(int i = 0; i < contentCount; i++) {
						contentWorking += contentString[i];
					}
					
					FormatString(contentWorking, contentFont, contentFontb);
					
					aSrc.Play();
				}
				
				// Counts down only on typing ticks while the second camera is off, so the Escape
				// lockout also lasts while that camera is on.
				if(ignoreEscapeCount > -1) {
					ignoreEscapeCount--;
				}
			}
		}
		frameCount++;
	}
	
	private void Awake() {
		self = this;
	}
	
	private void Start() {
		self = this;
		aSrc = gameObject.GetComponent<AudioSource>();
	}
	
	private int ignoreEscapeCount = -1;
	private void Update() {
		//only respond to keyUp if the same screen's keyDown was pressed. prevents skipping of menu screens.
		if(Input.GetKeyUp(KeyCode.Escape)) {
			if(escWasDown) {
				escWasDown = false;
				// Blocks a new Escape press for 20 typing ticks, which is 40 fixed steps since
				// ticks fall on every second step.
				ignoreEscapeCount = 20;
				Menu_Ingame.showBackScreen(Menu_Ingame.BackScreen_e.level_select);
			}
			escWasDown = false;
		}
		
		//set the check for escape only if we are able to hear it.
		if(Input.GetKeyDown(KeyCode.Escape) && ignoreEscapeCount == -1) {
			escWasDown = true;
		}
	}
	
	/// <summary>
	/// Word-wraps by placing each word into the label and measuring the rendered width; once it
	/// exceeds maxWidth, the word is cut off and re-added after a newline. For example, if "a bb
	/// ccc" is too wide, removing three characters leaves "a bb " and the result is "a bb \nccc".
	/// </summary>
	private void FormatString(string text, GUIText block, GUIText block2) {
		string[] words = text.Split(new char[] { ' ' });
		
		string curString = string.Empty;
		float maxWidth = Screen.width * 0.8f;
		int outCount = 0;
		
		for(int i = 0; i < words.Length; i++) {
			string word = words[i].Trim();
			
			if(i == 0) {
				curString = words[0];
				block.text = curString;
			}
			
			if(i > 0) {
				curString = curString + " " + word;
				block.text = curString;
			}
			
			if(block.GetScreenRect().width > maxWidth) {
				curString = curString.Substring(0, curString.Length - word.Length);
				curString = curString + "\n" + word;
				outCount++;
				block.text = curString;
			}
		}
		
		// The second label gets the finished wrapped text, so both show the same lines.
		block2.text = block.text;
	}
}
