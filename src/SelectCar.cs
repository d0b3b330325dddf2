/*
 * Shows the car chosen in the shop. On enable it spawns the car saved under the CARNUM preference
 * from allCar, restarts every setCarLights in the scene, then refreshes the light manager and
 * SelectCarView. On disable it destroys every setCarLights object, and selectNewCar runs that
 * teardown before it spawns the car given by index.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectCar : MonoBehaviour
{
	public setCarLights[] mySetLightCar;

	public lightManager myLightManager;

	public SelectCarView myViewCar;

	/// <summary>
	/// The CARNUM value and the shop numbers index allCar directly, so the element order must match
	/// those numbers.
	/// </summary>
	[Header("Number array is IMPORTATNT")]
	public setCarLights[] allCar;

	[Header("Number array is IMPORTATNT")]
	public setCarLights[] nowCars;

	public Animator lightObjectUp;

	public Text coinText;

	private int randomed;

	private void OnEnable()
	{
		coinText.text = string.Empty + PlayerPrefs.GetInt("coin");
		checkSelectCar();
		// Start is called again on each car so its materials match the owned or locked state.
		mySetLightCar = UnityEngine.Object.FindObjectsOfType<setCarLights>();
		foreach (setCarLights carLights in mySetLightCar)
		{
			carLights.Start();
		}
		myLightManager.OnEnable();
		myViewCar.OnEnable();
	}

	private void OnDisable()
	{
		myLightManager.OnDisable();
		nowCars = UnityEngine.Object.FindObjectsOfType<setCarLights>();
		foreach (setCarLights carLights in nowCars)
		{
			UnityEngine.Object.Destroy(carLights.gameObject);
		}
	}

	public void selectNewCar(int carNumber)
	{
		lightObjectUp.SetTrigger("Run");
		OnDisable();
		coinText.text = string.Empty + PlayerPrefs.GetInt("coin");
		checkSelectCar2(carNumber);
		mySetLightCar = UnityEngine.Object.FindObjectsOfType<setCarLights>();
		foreach (setCarLights carLights in mySetLightCar)
		{
			carLights.Start();
		}
		myLightManager.OnEnable();
		myViewCar.OnEnable();
	}

	public void checkSelectCar()
	{
		UnityEngine.Object.Instantiate(allCar[PlayerPrefs.GetInt("CARNUM")], allCar[PlayerPrefs.GetInt("CARNUM")].transform.localPosition, allCar[PlayerPrefs.GetInt("CARNUM")].transform.localRotation);
	}

	public void checkSelectCar2(int num)
	{
		print(num);
		UnityEngine.Object.Instantiate(allCar[num], allCar[num].transform.localPosition, allCar[num].transform.localRotation);
	}
}
