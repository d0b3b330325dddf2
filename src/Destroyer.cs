/*
 * When an obstacle enters this trigger and the player isn't in no-collision mode, that car's goDis
 * is scheduled for two seconds later, the combo is reset and its label is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using Evvezo.Utils;


public class Destroyer : MonoBehaviour
{
    public ScoreIdentifier scoreIdentifier;
    private void OnTriggerEnter(Collider other)
    {
       
        if (other.tag == "obstacles" && !scoreIdentifier.myPlayermovement.NoCollision)
        {
            other.GetComponent<Cars>().Invoke("goDis",2f);

            scoreIdentifier.comboCount = 0;
            scoreIdentifier.CheckCombo();

            scoreIdentifier.comboTxt.gameObject.SetActive(false);
        }
    }
}
