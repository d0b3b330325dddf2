/*
 * Styles one shop car by ownership and keeps its yaw matching the Stage-tagged object. Start gives
 * an owned car the dark material and a locked car the darkest material. For an owned car, Update
 * later switches to the lit material and turns the glows on.
 */
using UnityEngine;

public class setCarLights : MonoBehaviour
{
	public Material darkMat;

	public Material lightmat;

	public Material darkestMat;

	public MeshRenderer myRender;

	public GameObject[] allGlows;

	private bool fakeTimebool;

	private float timeFakeFloat;

	public float myY;

	public float nowY;

	public float finalY;

	public GameObject stage;

	public int myNumberInShop;

	public void Start()
	{
		stage = GameObject.FindGameObjectWithTag("Stage");
		nowY = myY;
		timeFakeFloat = 0f;
		// The delay restarts each time, so calling Start again, as SelectCar does, replays the
		// lights-on step.
		fakeTimebool = true;
		if (PlayerPrefs.GetInt("Is Car" + myNumberInShop, 0) == 1)
		{
			setLightsOff();
		}
		else
		{
			setDarkestForlock();
		}
	}

	public void setLightsOn()
	{
		myRender.material = lightmat;
		foreach (GameObject glow in allGlows)
		{
			glow.SetActive(true);
		}
	}

	public void setLightsOff()
	{
		myRender.material = darkMat;
		foreach (GameObject glow in allGlows)
		{
			glow.SetActive(false);
		}
	}

	public void setDarkestForlock()
	{
		myRender.material = darkestMat;
	}

	private void Update()
	{
		base.transform.rotation = Quaternion.Euler(base.transform.rotation.eulerAngles.x, stage.transform.rotation.eulerAngles.y, base.transform.rotation.eulerAngles.z);
		if (PlayerPrefs.GetInt("Is Car" + myNumberInShop, 0) == 1 && fakeTimebool)
		{
			// The timer grows per frame, not per second: after about 40 frames it passes 4 and the
			// lights come on once.
			timeFakeFloat += 0.1f;
			if (timeFakeFloat > 4f)
			{
				setLightsOn();
				fakeTimebool = false;
			}
		}
	}
}
