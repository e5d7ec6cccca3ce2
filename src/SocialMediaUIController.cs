/*
 * Handles UI buttons that open links taken from the remote config, plus a popup whose image is
 * downloaded the first time it is shown. Start takes the persistent ConfigLoader singleton. Each
 * handler looks up a media element by a fixed id, so it needs RemoteConfig to be loaded and to
 * contain that id. The popup texture arrives through a coroutine callback that sets
 * HippoPopupLoaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HHConfig;

public class SocialMediaUIController : MonoBehaviour {

	#region Constants

	/// <summary>
	/// These ids must match the id attribute of mediaElement entries in the remote XML.
	/// </summary>
	private const string hippoPopupId = "ObdeViaBanner";
	private const string facebookId = "FacebookLink";
	private const string twitterId = "TwitterLink";

	#endregion

	#region Public members

	public GameObject HippoPopup;

	public bool HippoPopupLoaded;
	public string SocialMessage;
	public string ScreencapFilename;
	
	#endregion

	#region Unity callbacks
	
	
	/// <summary>
	/// Pull all info from the cache. Initialize the interface
	/// </summary>
	void Start()
	{
		// Since we're in a fresh scene, it will be reset. So needs to be re-initialized
		configLoader = ConfigLoader.Instance;
	}
	
	#endregion

	#region Public methods

	public void OnClick_Hippo()
	{
		// RemoteConfig is null until the download finishes, and GetMediaElement returns null for
		// an unknown id. Either case makes this line throw.
		MediaElement mediaElement = configLoader.RemoteConfig.GetMediaElement(hippoPopupId);
		Application.OpenURL(mediaElement.link);
	}
	
	public void OnClick_HippoPopup()
	{
		// Passing false only hides the popup; DisplayHippoPopup loads the texture only when asked
		// to show.
		DisplayHippoPopup(false);
		Debug.Log("Hippo popup clicked");
	}
	
	public void OnClick_CloseHippoPopup()
	{
		DisplayHippoPopup(false);
	}
	
	public void OnClick_Facebook()
	{
		MediaElement mediaElement = configLoader.RemoteConfig.GetMediaElement(facebookId);
		Application.OpenURL(mediaElement.link);
	}
	
	public void OnClick_Twitter()
	{
		MediaElement mediaElement = configLoader.RemoteConfig.GetMediaElement(twitterId);
		Application.OpenURL(mediaElement.link);
	}
	
	#endregion
	
	#region Private members
	
	ConfigLoader configLoader;

	private string _userId;
	private bool _canUserUseFacebookComposer;
	private bool _hasPublishPermission;
	private bool _hasPublishActions;
	public bool canUseTweetSheet;
	private string obdeViaLink;
	
	private void OnTextureLoaded_HippoPopup(Texture texture)
	{
		HippoPopup.GetComponent<UITexture>().mainTexture = texture;
		HippoPopupLoaded = true;
	}
	
	private void DisplayHippoPopup(bool show)
	{
		// Only the transition from inactive to shown triggers the lookup and the load.
		if (!HippoPopup.activeSelf && show)
		{
			// So if we're about to show, it's a good moment to load the texture, if it's not loaded yet
			MediaElement hippoPopup = configLoader.RemoteConfig.GetMediaElement(hippoPopupId);
			obdeViaLink = hippoPopup.link;
			
			// The flag is set only when the callback runs, so showing the popup again before the
			// download finishes starts another download.
			if (!HippoPopupLoaded)
			{
				
				StartCoroutine(LoadTexture(hippoPopup.imageUrl, OnTextureLoaded_HippoPopup));
			}
		}
		
		HippoPopup.SetActive(show);
	}
	
	private IEnumerator LoadTexture(string url, System.Action<Texture> TextureTarget)
	{
		WWW www = new WWW (url);
		yield return www;
		
		// The callback is invoked only when there is no error and a texture was decoded.
		if (!string.IsNullOrEmpty(www.error) || (www.texture == null))
		{
			// Logs the number of bytes received rather than the error text.
			Debug.LogError("Popup loading error occured: " + www.bytes.Length);
		}
		else
		{
			TextureTarget(www.texture);
		}
	}



	#endregion
}
