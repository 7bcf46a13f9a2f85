// Stand-in for the Smart Localization plugin's SmartLocalization.LanguageManager: one manager object,
// created on first use and kept across levels, holding the current language's texts. A language is the
// plain file `Language.<code>.txt` in LanguageFolder, one key=value pair a line (the first '=' splits);
// a missing file gives an empty table, a missing key gives null. "en" is loaded when the manager is made.
// Host.Reset drops the instance reference.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SmartLocalization
{
    public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

    public class LanguageManager : MonoBehaviour
    {
        public static string LanguageFolder = Path.Combine(AppContext.BaseDirectory, "Localization");

        static LanguageManager instance;
        Dictionary<string, string> texts;

        public event ChangeLanguageEventHandler OnChangeLanguage;

        static LanguageManager()
        {
            Host.OnReset(() => instance = null);
        }

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("LanguageManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<LanguageManager>();
                }
                return instance;
            }
        }

        public static bool HasInstance
        {
            get { return instance != null; }
        }

        void Awake()
        {
            if (instance == null)
                instance = this;
            if (texts == null)
                Load("en");
        }

        public string GetTextValue(string key)
        {
            string value;
            return texts.TryGetValue(key, out value) ? value : null;
        }

        public void ChangeLanguage(string languageCode)
        {
            Load(languageCode);
            if (OnChangeLanguage != null)
                OnChangeLanguage(this);
        }

        void Load(string languageCode)
        {
            texts = new Dictionary<string, string>();
            string file = Path.Combine(LanguageFolder, "Language." + languageCode + ".txt");
            if (!File.Exists(file))
                return;
            foreach (string line in File.ReadAllLines(file))
            {
                int split = line.IndexOf('=');
                if (split >= 0)
                    texts[line.Substring(0, split)] = line.Substring(split + 1);
            }
        }
    }
}
