/*
 * Persistent manager holding the available languages and the current one; Start picks the language
 * at God's saved index. Changing language or loading a level re-localizes every LabelLocalization,
 * inactive ones included, then raises OnLocalization.
 */
using UnityEngine;
using System.Collections.Generic;
public class LocalizationManager : Singleton<LocalizationManager> {
    public static LocalizationManager _localizationManager;

    
    public delegate void Callback();
	[SerializeField] public Language _current;
	[SerializeField] public List<Language> _languages;

	/// <summary>
	/// Starts with an empty handler so raising the event needs no null check.
	/// </summary>
	public event Callback OnLocalization = delegate {};

	public Language Current {
		get { return _current; }
	}



    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        _localizationManager = this;
    }
    void Start()
    {
        SetLanguage(_languages[God._god.currentLanguage]);
    }
	public static string Localize(string text) {
		string result = text;
		
		int len = result.Length;
		
		// Replaces [TAG] tokens from the last one backwards; e.g. 'A [X] [Y]' resolves Y then X.
		// It stops at the first tag with no value, leaving that tag and any earlier ones as
		// written.
		do {
			int startIdx = result.LastIndexOf('[');
			if (startIdx == -1) {
				len = -1;
			} else {
				int endIdx = result.IndexOf(']', startIdx);
				if (endIdx == -1) {
					// happens when someone enters a [ intentionally
					len = -1;
				} else {
					if (endIdx <= startIdx) {
						// Invalid tag, bail from this algorithm
						len = -1;
					} else if (startIdx >= len) {
						// Invalid tag, bail from this algorithm
						len = -1;
					} else { // normal algorithm
						// Shrinking len to this index ends the loop once a bracket falls at or
						// after it, and a tag at index 0 ends it at once.
						len = startIdx;
						string tag = result.Substring(startIdx + 1, endIdx - startIdx - 1);
						string value = LocalizationManager.Instance.Current.GetString(tag);
						if(value == string.Empty){
							len = -1;
							break;
						}
						result = result.Replace("[" + tag + "]", value);
					}
				}
			}
		} while ( len > 0);
		return result;
	}


	public Language GetLanguage(string langCode) {
		if (_languages == null)
			return null;
		foreach(Language lang in _languages) {
			if (lang.Code == langCode)
				return lang;
		}
		return null;
	}
	
	public void AddLanguage(Language l) {
		if (!_languages.Contains(l)) {
			_languages.Add(l);
		}
	}

	public void SetLanguage(Language l) {
		_current = l;
		UpdateLabels();
	}
	
	public void OnLevelWasLoaded(int i) {
		UpdateLabels();
	}
	
	public void UpdateLabels() {
		LabelLocalization[] labels = Resources.FindObjectsOfTypeAll<LabelLocalization>();
		foreach (LabelLocalization l in labels) {
			l.Localize();
		}
		OnLocalization();
	}
}
