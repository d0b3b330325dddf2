/*
 * Fills the sibling TextMeshProUGUI with the localized string for id, first on enable and then on
 * every LanguageChanged message. Unsubscribing on disable stops inactive objects from being
 * updated, and the next enable refreshes their text.
 */
using Evvezo.Utils;
using TMPro;
using UnityEngine;
[RequireComponent(typeof(TextMeshProUGUI))]
public class UITextMeshLocalizationID : MonoBehaviour
{
    [SerializeField]
    public int id;

    private void Start()
    {
    }

    void OnEnable()
    {
        UpdateLocalize();
        SingletonMono<MessageBus>.instance.Subscribe(MessageBusType.LanguageChanged, OnLanguageChanged);
    }
    void OnDisable()
    {
        SingletonMono<MessageBus>.instance.Unsubscribe(MessageBusType.LanguageChanged, OnLanguageChanged);
    }

    void OnLanguageChanged(Message data)
    {
        UpdateLocalize();
    }
        
    /// <summary>
    /// Update data localization
    /// </summary>
    void UpdateLocalize()
    {
        // The text stays unchanged while the localization config is not loaded; the next language
        // change or re-enable tries again.
        if (Singleton<ConfigManager>.instance.ConfigLocalization != null)
        {
            
            string newText = Singleton<ConfigManager>.instance.ConfigLocalization.GetTextByID(id);
            TextMeshProUGUI txt = GetComponent<TextMeshProUGUI>();
            if (txt != null)
            {
                newText = newText.Replace("\\n", "\n");
                txt.text = newText;
            }
        }
        
            
    }
}
