/*
 * Builds a dialog box from separate sprite pieces arranged around a central frame, then hands the
 * text to a FontSprites component to draw inside it. The SetFrame overloads all lead to the
 * three-argument version. It first scales the center and edge pieces from the requested size, then
 * places edges against the center's renderer bounds, outlines against the edges, and corners at
 * the ends of the top and bottom edges. The static DrawFrame and HideFrame find the object named
 * TextDialog and either show it at the origin or move it back along z.
 */
using UnityEngine;

public class Dialog : MonoBehaviour {

	public Transform CenterFrame;
	public Transform UpperFrame,LeftFrame,RightFrame,BottomFrame;
	public Transform UpperLeft,UpperRight,BottomLeft,BottomRight;
	public Transform PointFrame;
	public Transform UpperLine,LeftLine,RightLine,BottomLine;
	public Transform UpperLeftLine,UpperRightLine,BottomLeftLine,BottomRightLine,PointLine;
	public Transform Text;
	/// <summary>
	/// Size used by the text-only overload; the two-argument overload overwrites it.
	/// </summary>
	public Vector2 FrameSize;

	void Start () {
	
	}

		/// <summary>
		/// Lays out at the dialog's own position with the stored FrameSize.
		/// </summary>
		public void SetFrame(string text){
		SetFrame (transform.position,FrameSize,text);
		}

		/// <summary>
		/// Stores the size so later text-only calls reuse it.
		/// </summary>
		public void SetFrame(string text, Vector2 framesize){
		FrameSize=framesize;
		SetFrame (transform.position,FrameSize,text);
		}

		public void SetFrame(Vector2 pos,Vector2 framesize,string text){
		
	// Each piece is scaled by a tenth of the size: framesize (20, 10) gives scal (2, 1).
	Vector2  scal=framesize/10f;
	// With scal (2, 1) the center gets localScale (1, about 11.67). Edge and outline pieces keep a
	// fixed 0.2 on local y, and left and right pieces take scal.y as their x scale.
	CenterFrame.localScale =new Vector2(scal.y,scal.x*140f/24f);
	UpperFrame.localScale =new Vector2(scal.x,0.2f);
	BottomFrame.localScale =new Vector2(scal.x,0.2f);
	LeftFrame.localScale =new Vector2(scal.y,0.2f);
	RightFrame.localScale =new Vector2 (scal.y,0.2f);
	UpperLine.localScale =new Vector2(scal.x,0.2f);
	BottomLine.localScale =new Vector2(scal.x,0.2f);
	LeftLine.localScale =new Vector2(scal.y,0.2f);
	RightLine.localScale =new Vector2 (scal.y,0.2f);
	
	// Every position below reads renderer bounds, so it depends on the scales set above; doing the
	// scaling later would lay out pieces with stale sizes.
	CenterFrame.position =pos;
	// Each edge sits flush against the center, offset by half the center's extent plus half its
	// own.
	BottomFrame.position = new Vector2(CenterFrame.position.x,CenterFrame.position.y-CenterFrame.GetComponent<Renderer>().bounds.size.y/2f-BottomFrame.GetComponent<Renderer>().bounds.size.y/2f);
	UpperFrame.position =new Vector2(CenterFrame.position.x,CenterFrame.position.y+CenterFrame.GetComponent<Renderer>().bounds.size.y/2f+UpperFrame.GetComponent<Renderer>().bounds.size.y/2f);
	LeftFrame.position =new Vector2(CenterFrame.position.x-CenterFrame.GetComponent<Renderer>().bounds.size.x/2f-LeftFrame.GetComponent<Renderer>().bounds.size.x/2f,CenterFrame.position.y);
	RightFrame.position =new Vector2(CenterFrame.position.x+CenterFrame.GetComponent<Renderer>().bounds.size.x/2f+RightFrame.GetComponent<Renderer>().bounds.size.x/2f,CenterFrame.position.y);
	// Outline pieces are centered on the outer boundary of their edge piece.
	BottomLine.position=new Vector2( BottomFrame.position.x,BottomFrame.position.y-BottomFrame.GetComponent<Renderer>().bounds.size.y/2f);
	UpperLine.position=new Vector2( UpperFrame.position.x,UpperFrame.position.y+UpperFrame.GetComponent<Renderer>().bounds.size.y/2f);
	RightLine.position=new Vector2(RightFrame.position.x+RightFrame.GetComponent<Renderer>().bounds.size.x/2f,RightFrame.position.y);
	LeftLine.position=new Vector2(LeftFrame.position.x-LeftFrame.GetComponent<Renderer>().bounds.size.x/2f,LeftFrame.position.y);
	// Corners sit just past the ends of the top and bottom edges, at the same height.
	UpperLeft.position =new Vector2(UpperFrame.position.x-UpperFrame.GetComponent<Renderer>().bounds.size.x/2f-UpperLeft.GetComponent<Renderer>().bounds.size.x/2f,UpperFrame.position.y);
	UpperRight.position=new Vector2(UpperFrame.position.x+UpperFrame.GetComponent<Renderer>().bounds.size.x/2f+UpperLeft.GetComponent<Renderer>().bounds.size.x/2f,UpperFrame.position.y);
	BottomLeft.position=new Vector2(BottomFrame.position.x-BottomFrame.GetComponent<Renderer>().bounds.size.x/2f-BottomLeft.GetComponent<Renderer>().bounds.size.x/2f,BottomFrame.position.y);
	BottomRight.position=new Vector2(BottomFrame.position.x+BottomFrame.GetComponent<Renderer>().bounds.size.x/2f+BottomRight.GetComponent<Renderer>().bounds.size.x/2f,BottomFrame.position.y);


	// The pointer piece is optional and is placed only when assigned and active, just inside the
	// top outline with a 0.01 overlap.
	if (PointFrame!=null &&PointFrame.gameObject.activeInHierarchy ) {
		PointFrame.position = new Vector2 (UpperLine.position.x, UpperLine.position.y - UpperLine.GetComponent<Renderer> ().bounds.size.y / 2f + PointFrame.GetComponent<Renderer> ().bounds.size.y / 2f-0.01f);
		PointLine.position=PointFrame.position;
		}

	// Corner outlines share their corner's position.
	UpperLeftLine.position=UpperLeft.position;
	UpperRightLine.position=UpperRight.position;
	BottomLeftLine.position=BottomLeft.position;
	BottomRightLine.position=BottomRight.position;

	// Text starts at the center frame's top-left corner and is limited to its width, as measured
	// before the adjustment below.
	Text.GetComponent<FontSprites>().DisplayText(text,CenterFrame.position.x-CenterFrame.GetComponent<Renderer>().bounds.size.x/2f,CenterFrame.position.y+CenterFrame.GetComponent<Renderer>().bounds.size.y/2f,CenterFrame.GetComponent<Renderer>().bounds.size.x);


	// Adds 0.2 to the center's y scale after all placement, so none of the positions above account
	// for this extra height.
	CenterFrame.localScale+=new Vector3(0,0.2f,0);
}


	/// <summary>
	/// Resets the dialog root to the origin; the pieces themselves are placed from the position
	/// argument.
	/// </summary>
	public static void DrawFrame(Vector2 position, Vector2 framesize, string text){
		GameObject.Find("TextDialog").transform.position=new Vector3(0,0,0);
		GameObject.Find("TextDialog").GetComponent<Dialog>().SetFrame(position, framesize, text);
	}
	/// <summary>
	/// Hides the dialog by moving it to one unit less than the main camera's z instead of
	/// deactivating it, so GameObject.Find can still locate it later.
	/// </summary>
	public static void HideFrame(){
		GameObject.Find("TextDialog").transform.position=new Vector3(0, 0, Camera.main.transform.position.z-1f);
		}

		
}
