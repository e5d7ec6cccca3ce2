using UnityEngine;


/// <summary>
/// Holds two TextAssets set in the Inspector. Start does nothing with them.
/// </summary>
public class ConfigLoaderTest : MonoBehaviour
{
    public TextAsset localConfigFile;
    public TextAsset configFile;

    // Use this for initialization
    void Start()
    {
      
    }

}
