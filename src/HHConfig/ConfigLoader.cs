/*
 * Loads a local XML config from Resources and then downloads the remote config whose URL it names.
 * The work happens on a singleton that is created lazily. Instance builds a GameObject that
 * carries this component, and Unity runs Awake while the component is added, so loading starts on
 * the first Instance access. LoadConfigs parses the local config through ConfigParser and then
 * starts the download coroutine. RemoteConfig stays null until that coroutine has fetched and
 * parsed non-empty text, and it also stays null after a network error or an empty response.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


using System;

namespace HHConfig
{
    public class ConfigLoader : MonoBehaviour
    {
        #region Constants

        private const string LocalConfigFilename = "LocalConfig";

        #endregion

        #region Public members

        public LocalConfig LocalConfig
        {
            get { return localConfig; }
        }
        public RemoteConfig RemoteConfig
        {
            get { return remoteConfig; }
        }

        /// <summary>
        /// Returns the singleton instance
        /// </summary>
        public static ConfigLoader Instance
        {
            get
            {
                // The first access creates the HH_ConfigLoader object. Its Awake runs during that
                // creation, so the configs are already loading by the time instance is returned.
                if (instance == null)
                    instance = new GameObject("HH_ConfigLoader", new System.Type[] { typeof(ConfigLoader) }).GetComponent<ConfigLoader>();

                return instance;
            }
        }

        #endregion

        #region Unity callbacks

        /// <summary>
        /// Initialize the configs
        /// </summary>
        private void Awake()
        {
            // Keeps the loader and its parsed configs alive across scene loads, so later scenes
            // get the same instance.
            DontDestroyOnLoad(gameObject);

            LoadConfigs();
        }

        #endregion

        #region Private methods

        private LocalConfig localConfig;
        private RemoteConfig remoteConfig;

        private static ConfigLoader instance;

        /// <summary>
        /// Loads the configs and initializes the parser
        /// </summary>
        private void LoadConfigs()
        {
            // Resources.Load takes the asset name without its extension, and it looks only inside
            // a Resources folder.
            TextAsset localConfigFile = Resources.Load<TextAsset>(LocalConfigFilename);
            if (localConfigFile == null)
            {
                Debug.LogError("Missing Local config file, or not in resources folder: " + LocalConfigFilename);
                // Returning here leaves localConfig null and never starts the remote download.
                return;    
            }
            
            localConfig = ConfigParser.ParseLocalConfig(localConfigFile);
            
            // The download runs asynchronously, so callers reading RemoteConfig right after
            // startup can still get null.
            StartCoroutine(LoadRemoteConfig());
        }

        private IEnumerator LoadRemoteConfig()
        {
            WWW www = new WWW(localConfig.remoteConfigUrl);
            // Yielding the WWW resumes this coroutine only once the request has finished.
            yield return www;

            if (!(string.IsNullOrEmpty(www.error)))
            {
                Debug.LogError("Unable to load remote config: " + www.error);
                LoadDefaultConfig();
                yield break;
            }

            if (string.IsNullOrEmpty(www.text))
            {
                Debug.LogError("No text file found at: " + localConfig.remoteConfigUrl);
                LoadDefaultConfig();
                yield break;
            }

            // Uses the string overload, because the downloaded text is not a TextAsset.
            remoteConfig = ConfigParser.ParseRemoteConfig(localConfig, www.text);
        }

        /// <summary>
        /// Called when loading the remote config failed
        /// </summary>
        void LoadDefaultConfig()
        {
        }

        #endregion
    }
}
