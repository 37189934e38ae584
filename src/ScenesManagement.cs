/*
 * Shows one of several scene roots at a time and swaps them with a scale animation. SwitchScenes
 * picks the outgoing and incoming roots by name and sets a flag, and Update then shrinks the
 * outgoing one, hides it, and grows the incoming one from zero. Start leaves only the first entry
 * of Scenes visible. The static helpers reach the instance through the object named
 * "ScenesManagement" on every call.
 */
using UnityEngine;

public class ScenesManagement : MonoBehaviour {
	public Transform[] Scenes;
	Transform DisableScene, EnableScene;
	bool isSwitching;

	void Start()
	{
        for (int a = 0; a < Scenes.Length; a++)
		{
			Scenes[a].gameObject.SetActive(false);
		}

		Scenes[0].gameObject.SetActive(true);

		DisableScene = null;
        // An AD_Controller is optional; when one exists, its full-screen ad is requested once at
        // startup.
        AD_Controller ADS = GameObject.FindObjectOfType<AD_Controller>();
        if (ADS != null)
        {
            ADS.showFullAD();
        }
	}

	void Update () {
		if(isSwitching)
		{
			// Each frame removes 0.025 from both axes, so a full-size scene takes about 40 frames
			// to reach zero.
			if(DisableScene.localScale.x>0)
			{
				DisableScene.localScale = new Vector2(DisableScene.localScale.x-0.025f,DisableScene.localScale.y-0.025f);
			}
			else 
			{
				// The outgoing root is still active only on the first frame after it has shrunk,
				// so this hand-over runs once per switch; the incoming root is activated at zero
				// scale so it can grow from there.
				if(DisableScene.gameObject.activeInHierarchy)
				{
					DisableScene.localScale = Vector2.zero;
					DisableScene.gameObject.SetActive(false);

					EnableScene.localScale = Vector2.one;
					EnableScene.gameObject.SetActive(true);
					EnableScene.localScale = Vector2.zero;
				}
			
				if(EnableScene.localScale.x<1)
				{
					EnableScene.localScale = new Vector2(EnableScene.localScale.x+0.025f,EnableScene.localScale.y+0.025f);
				}
				else
				{
					if(EnableScene.name=="MainPuzzle")
					{
	                    GetScene("Menu").SetActive(true);
	                    GetScene("Menu").transform.localScale = Vector2.one;
						GameObject.Find("Start").transform.eulerAngles = new Vector3(0,0,0);
					}

					if(EnableScene.name=="BonusPuzzle")
					{
	                    GetScene("Menu").SetActive(true);
						GetScene("Menu").transform.localScale = Vector2.one;
						GameObject.Find("Start").transform.eulerAngles = new Vector3(0,0,0);
					}
					
					EnableScene.localScale = Vector2.one;
					isSwitching = false;
				}
			}
		}
	}

	public void SwitchScenes(string DisableSceneName, string EnableSceneName)
	{
	    // A name with no match leaves that field at its previous target.
	    for (int a = 0; a < Scenes.Length; a++)
		{
			if(Scenes[a].gameObject.name.Equals(DisableSceneName))
			{
				DisableScene = Scenes[a];
			}

			if(Scenes[a].gameObject.name.Equals(EnableSceneName))
			{
				EnableScene = Scenes[a];
			}
		}

		isSwitching = true;
	}

	public static void SwitchScene(string DisableSceneName, string EnableSceneName)
	{
	    GameObject.Find("ScenesManagement").GetComponent<ScenesManagement>().SwitchScenes(DisableSceneName, EnableSceneName);
	}

	public static GameObject GetSceneByName(string scenename)
	{
	    return GameObject.Find("ScenesManagement").GetComponent<ScenesManagement>().GetScene(scenename);
	}

	
	GameObject GetScene(string scenename)
	{
	    for (int a = 0; a < Scenes.Length; a++)
		{
			if(Scenes[a].name==scenename)
				return Scenes[a].gameObject;
		}

		return null;
	
	}
}
