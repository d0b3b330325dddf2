/*
 * Builds the song selection screen for three difficulty tiers. Awake parses one level config per
 * tier from JSON stored in Firebase Remote Config. Start reads the song order from remote config
 * and fills each tier's list with one button per song, either locked or showing its stars from
 * PlayerPrefs. It then shows the saved tier. The chosen level and tier live in the PlayerPrefs
 * keys "activelvl" and "activedifficulty". SetMusic reads those keys to rebuild the audio sources
 * with the tier's pitch and to copy that level's tuning values into the public fields, which is
 * why the configs are parsed in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Text;
using Evvezo.Utils;
using Firebase.RemoteConfig;
using UnityEngine.EventSystems;

public class SongSelectMenu : MonoBehaviour {
	public List<Song> songs;
	public RectTransform contentNormal;
	public RectTransform contentHard;
	public RectTransform contentHell;
	private RectTransform content;
	public GameObject musicSource;
	public MusicalGenerate musicalGenerate;
	/// <summary>
	/// Replaced in Start by the "songs_order" remote value.
	/// </summary>
	public string musicOrder = "0,1,2,3,4,5,6,7,8,9";
	public GameObject songBtnPrefab;
	public Sprite btnLocked;
	public Sprite unlockedStar;
	/// <summary>
	/// Maps a display position to an index into songs.
	/// </summary>
	public int[] order;
	public Text currentLvl;
	public Text nextLvl;
	string jsonString;
	json_level_config normal_level_config;
	json_level_config hard_level_config;
	json_level_config hell_level_config;
	public ScrollRect scrollRect;
	public Button normalBtn;
	public Button hardBtn;
	public Button hellBtn;
	public float motor_min_time = 10f;
	public float motor_max_time = 20f;
	public float switch_line_frequency = 2f;
	public float heavy_percent = 50f;
	public string enemy_line_order;

	void Awake()
	{
		this.FillRemoteLevelConfig();
	}
	
	void Start() {
		// FindOrder runs int.Parse on each comma-separated entry of this value, so a non-numeric
		// entry throws.
		this.musicOrder = FirebaseRemoteConfig.GetValue("songs_order", null).StringValue;
		// The first normal level is always unlocked.
		PlayerPrefs.SetInt("normallvlunlocked0", 1);
		FindOrder();
		LoadBtnsInOrder("normal");
		LoadBtnsInOrder("hard");
		LoadBtnsInOrder("hell");
		SetMusic();
		musicSource.GetComponent<AudioSource>().mute = false;
	
		// Only the normal check has a default. If the saved value is none of the three tiers, no
		// tab is activated and content stays on the hell list set last by LoadBtnsInOrder.
		if (PlayerPrefs.GetString("activedifficulty", "normal") == "normal") {
			normalBtn.interactable = false;
			contentNormal.gameObject.SetActive(true);
			content = contentNormal;
		} else if (PlayerPrefs.GetString("activedifficulty") == "hard") {
			hardBtn.interactable = false;
			contentHard.gameObject.SetActive(true);
			content = contentHard;
		} else if (PlayerPrefs.GetString("activedifficulty") == "hell") {
			hellBtn.interactable = false;
			contentHell.gameObject.SetActive(true);
			content = contentHell;
		}
	}

	void Update() {
	}

	/// <summary>
	/// 0 is normal, 1 is hard and 2 is hell; other values change nothing. The chosen list is shown
	/// and bound to the scroll rect, and its tab button is disabled.
	/// </summary>
	public void DifficultyClick(int i) {
		if (i == 0) {
			content = contentNormal;
			contentNormal.gameObject.SetActive(true);
			contentHard.gameObject.SetActive(false);
			contentHell.gameObject.SetActive(false);
			scrollRect.content = contentNormal;
			normalBtn.interactable = false;
			hardBtn.interactable = true;
			hellBtn.interactable = true;
		} else if (i == 1) {
			content = contentHard;
			contentNormal.gameObject.SetActive(false);
			contentHard.gameObject.SetActive(true);
			contentHell.gameObject.SetActive(false);
			scrollRect.content = contentHard;
			normalBtn.interactable = true;
			hardBtn.interactable = false;
			hellBtn.interactable = true;
		} else if (i == 2) {
			content = contentHell;
			contentNormal.gameObject.SetActive(false);
			contentHard.gameObject.SetActive(false);
			contentHell.gameObject.SetActive(true);
			scrollRect.content = contentHell;
			normalBtn.interactable = true;
			hardBtn.interactable = true;
			hellBtn.interactable = false;
		}
	}

	/// <summary>
	/// Height is the child count times the item size; for example, 10 songs at 105 gives 1050.
	/// </summary>
	void SetContentHeight(float itemSize) {
		content.sizeDelta = new Vector2(content.sizeDelta.x, content.childCount * itemSize);
	}

	void FindOrder() {
		
		// For example, "2,0,1" yields order [2, 0, 1].
		string [] tmp = musicOrder.Split(',');
		order = new int[tmp.Length];
		for (int i = 0;i < tmp.Length;i++) {
			order[i] = int.Parse(tmp[i]);
		}		
	}

	/// <summary>
	/// Sets content as a side effect. After Start's three calls it points at the hell list until
	/// Start's branch picks the saved tier.
	/// </summary>
	void LoadBtnsInOrder(string difficulty) {
		if (difficulty == "normal") content = contentNormal;
		else if (difficulty == "hard") content = contentHard;
		else if (difficulty == "hell") content = contentHell;
		for(int i = 0; i < content.childCount;i++) {
			GameObject.Destroy(content.GetChild(i).gameObject);
		}
		// Adds one button per song. The label shows position i+1 with the song at order[i], so
		// order needs at least songs.Count entries. The unlock and star keys use the position, as
		// in "hardlvlunlocked3" and "hardstar3".
		for (int i = 0;i < songs.Count;i++) {
			SongBtn tmp = Instantiate(songBtnPrefab, content).GetComponent<SongBtn>();
			tmp.gameObject.GetComponent<Button>().onClick.AddListener(()=>{SongClick();});
			tmp.index = i;
			tmp.difficulty = difficulty;
			tmp.nameTxt.text = (i+1).ToString() + ". " + songs[order[i]].name;
			if (PlayerPrefs.GetInt(difficulty + "lvlunlocked" + i.ToString()) == 0 ){
				// locked
				tmp.gameObject.GetComponent<Image>().sprite = btnLocked;
				tmp.gameObject.GetComponent<Button>().interactable = false;
			}
			else {
				tmp.star1.enabled = true;
				tmp.star2.enabled = true;
				tmp.star3.enabled = true;
				// All three stars are shown, and 1 to 3 of them take the unlocked sprite; any
				// other count keeps the default sprite.
				if(PlayerPrefs.GetInt(difficulty + "star" + i.ToString()) == 1) {
					tmp.star1.sprite = unlockedStar;
				} else if(PlayerPrefs.GetInt(difficulty + "star" + i.ToString()) == 2) {
					tmp.star1.sprite = unlockedStar;
					tmp.star2.sprite = unlockedStar;
				} else if(PlayerPrefs.GetInt(difficulty + "star" + i.ToString()) == 3) {
					tmp.star1.sprite = unlockedStar;
					tmp.star2.sprite = unlockedStar;
					tmp.star3.sprite = unlockedStar;	
				}
			}
			// The selection marker appears only on the button matching both the saved level and
			// the saved tier.
			if (PlayerPrefs.GetInt("activelvl") == i && PlayerPrefs.GetString("activedifficulty", "normal") == difficulty) tmp.selectedImg.enabled = true;
		}
		SetContentHeight(105f);
	}

	public void SongClick() {
		// Index and tier come from the currently selected UI object, so this relies on the clicked
		// button being the EventSystem's selection.
		int index = EventSystem.current.currentSelectedGameObject.GetComponent<SongBtn>().index;
		string diff = EventSystem.current.currentSelectedGameObject.GetComponent<SongBtn>().difficulty;
		print(diff + "btn " + index.ToString());
		PlayerPrefs.SetInt("activelvl", index);
		PlayerPrefs.SetString("activedifficulty", diff);
		SetMusic();

		// Clears the marker in all three lists using the visible list's child count. Every list is
		// built from songs, so they have equal counts.
		for (int i=0;i<content.childCount;i++) {
			contentNormal.GetChild(i).GetComponent<SongBtn>().selectedImg.enabled = false;
			contentHard.GetChild(i).GetComponent<SongBtn>().selectedImg.enabled = false;
			contentHell.GetChild(i).GetComponent<SongBtn>().selectedImg.enabled = false;
		}
		content.GetChild(index).GetComponent<SongBtn>().selectedImg.enabled = true;
	}
	public void SetMusic() {
		// Every AudioSource on musicSource is removed, then one is added per track of the selected
		// song.
		foreach (AudioSource source in musicSource.GetComponents<AudioSource>()) {
			Destroy(source);
		}
		print("activelvl: " + PlayerPrefs.GetInt("activelvl").ToString());
		int star = PlayerPrefs.GetInt("star" + (PlayerPrefs.GetInt("activelvl")).ToString());
		
		// The "activelvl" value indexes both order and the tier config's levels, so each config
		// needs an entry per position.
		for (int i = 0;i < songs[order[PlayerPrefs.GetInt("activelvl")]].tracks.Length;i++) {
			AudioSource tmp = musicSource.AddComponent<AudioSource>();
			tmp.clip = songs[order[PlayerPrefs.GetInt("activelvl")]].tracks[i];
			// The pitch is 1, 1.2 or 1.5 by tier. The same level's switch frequency, motor times,
			// heavy percent and enemy line order are copied in.
			if (PlayerPrefs.GetString("activedifficulty", "normal") == "normal") {
				tmp.pitch = 1f;
				this.switch_line_frequency = this.normal_level_config.levels[PlayerPrefs.GetInt("activelvl")].switch_line_frequency;
				this.motor_min_time = this.normal_level_config.levels[PlayerPrefs.GetInt("activelvl")].motor_min;
				this.motor_max_time = this.normal_level_config.levels[PlayerPrefs.GetInt("activelvl")].motor_max;
				this.heavy_percent = this.normal_level_config.levels[PlayerPrefs.GetInt("activelvl")].heavy_percent;
				this.enemy_line_order = this.normal_level_config.levels[PlayerPrefs.GetInt("activelvl")].enemy_line_order;
			} else if (PlayerPrefs.GetString("activedifficulty", "normal") == "hard") {
				tmp.pitch = 1.2f;
				this.switch_line_frequency = this.hard_level_config.levels[PlayerPrefs.GetInt("activelvl")].switch_line_frequency;
				this.motor_min_time = this.hard_level_config.levels[PlayerPrefs.GetInt("activelvl")].motor_min;
				this.motor_max_time = this.hard_level_config.levels[PlayerPrefs.GetInt("activelvl")].motor_max;
				this.heavy_percent = this.hard_level_config.levels[PlayerPrefs.GetInt("activelvl")].heavy_percent;
				this.enemy_line_order = this.hard_level_config.levels[PlayerPrefs.GetInt("activelvl")].enemy_line_order;
			} else if (PlayerPrefs.GetString("activedifficulty", "normal") == "hell") {
				tmp.pitch = 1.5f;
				this.switch_line_frequency = this.hell_level_config.levels[PlayerPrefs.GetInt("activelvl")].switch_line_frequency;
				this.motor_min_time = this.hell_level_config.levels[PlayerPrefs.GetInt("activelvl")].motor_min;
				this.motor_max_time = this.hell_level_config.levels[PlayerPrefs.GetInt("activelvl")].motor_max;
				this.heavy_percent = this.hell_level_config.levels[PlayerPrefs.GetInt("activelvl")].heavy_percent;
				this.enemy_line_order = this.hell_level_config.levels[PlayerPrefs.GetInt("activelvl")].enemy_line_order;
			}
			// Tracks play only when "sound" is 0, which is also the value when the key is unset.
			if (PlayerPrefs.GetInt("sound") == 0) {
				tmp.Play();
			}
		}
		 musicalGenerate.LoadKeys();
		// Level labels update only for the normal tier; level index 4 shows 5 as current and 6 as
		// next.
		if (PlayerPrefs.GetString("activedifficulty", "normal") == "normal") {
			currentLvl.text = (PlayerPrefs.GetInt("activelvl") + 1).ToString();
			nextLvl.text = (PlayerPrefs.GetInt("activelvl") + 2).ToString();
		}
	}

	private void FillRemoteLevelConfig() {
		print("1");
		// Each tier's remote key holds JSON that JsonUtility parses into json_level_config.
		string json_level_config_str = FirebaseRemoteConfig.GetValue("normal_json_level_config", null).StringValue;
		print("2");
		this.normal_level_config = JsonUtility.FromJson<json_level_config>(json_level_config_str);
		json_level_config_str = FirebaseRemoteConfig.GetValue("hard_json_level_config", null).StringValue;
		this.hard_level_config = JsonUtility.FromJson<json_level_config>(json_level_config_str);
		json_level_config_str = FirebaseRemoteConfig.GetValue("hell_json_level_config", null).StringValue;
		this.hell_level_config = JsonUtility.FromJson<json_level_config>(json_level_config_str);
		print("3");
	}
}
