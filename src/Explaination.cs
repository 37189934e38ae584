/*
 * A click fades in the sprites under Explain by 0.01 alpha per frame. After a two-second hold they
 * fade out by the same step each frame until their alpha reaches zero.
 */
using UnityEngine;

public class Explaination : MonoBehaviour {

	public Transform Explain;
	private bool isActive;

	void OnMouseDown(){
		if (!isActive) {
			isActive=true;
			Explain.gameObject.SetActive(true);
		}
	}

	// Update is called once per frame
	void Update () {
		if (isActive) {
			Transform[] trans=Explain.GetComponentsInChildren<Transform>();
			for(int i=0;i<trans.Length;i++){
				if(trans[i].GetComponent<SpriteRenderer>() && trans[i].GetComponent<SpriteRenderer>().color.a<1){
					Color col=trans[i].GetComponent<SpriteRenderer>().color;
					trans[i].GetComponent<SpriteRenderer>().color=new Color(col.r,col.g,col.b,col.a+0.01f);
				}else{
					// Runs for each child that has no sprite renderer or is already opaque, so a
					// call is queued on many frames.
					Invoke("ResetActive",2);
				}
			
			}

		}else{

			Transform[] trans=Explain.GetComponentsInChildren<Transform>();
			for(int i=0;i<trans.Length;i++){
				if(trans[i].GetComponent<SpriteRenderer>()){
					if(trans[i].GetComponent<SpriteRenderer>().color.a>0){
						Color col=trans[i].GetComponent<SpriteRenderer>().color;
						trans[i].GetComponent<SpriteRenderer>().color=new Color(col.r,col.g,col.b,col.a-0.01f);
					}
				}
				
			}

		}
	}

	/// <summary>
	/// CancelInvoke drops the remaining queued calls, so only the first one takes effect.
	/// </summary>
	void ResetActive(){
		CancelInvoke();
		isActive = false;
	}
}
