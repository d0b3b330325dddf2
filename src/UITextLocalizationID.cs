/*
 * Fills the sibling Text component with the localized string for id. It does this once when
 * enabled and again on each LanguageChanged bus message while enabled. The subscription is removed
 * on disable, so inactive objects are not updated.
 */
using Evvezo.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UITextLocalizationID : MonoBehaviour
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
        if (Singleton<ConfigManager>.instance.ConfigLocalization != null)
        {
            
            string newText = Singleton<ConfigManager>.instance.ConfigLocalization.GetTextByID(id);
            Text txt = GetComponent<Text>();
            if (txt != null)
            {
                // Turns literal backslash-n sequences from the localization table into real line
                // breaks.
                newText = newText.Replace("\\n", "\n");
                txt.text = newText;
            }
        }
        
            
    }
}
