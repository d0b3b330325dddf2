/*
 * Holds one song button's index, difficulty, name label, selection image and three stars.
 */
using UnityEngine;
using UnityEngine.UI;

public class SongBtn : MonoBehaviour
{
	public int index;

	public string difficulty;

	public Text nameTxt;

	public Image selectedImg;

	public Image star1;

	public Image star2;

	public Image star3;
}
