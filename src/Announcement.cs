/*
 * Shows an announcement popup whose body is built from XML. Start hides the panel, waits a frame,
 * and uses ActivityM's temporary announcement if one is set. Otherwise it waits for scene loading
 * to end, downloads the XML from the configured address and waits one more second. It shows the
 * panel only if the download has no error and a nonempty body. SetAnnouncement then turns each
 * child of the Announcement root into a title, content or image entry under labels.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

using Logic;

public class Announcement : MonoBehaviour 
{
	public UILabel title;
	public UITexture image;
	public GameObject labels;
	public GameObject button;
	public GameObject panel;
	public GameObject titlePrefab;
	public GameObject contentPrefab;
	public GameObject imagePrefab;
	
	
	private void Awake()
	{
		// The close button destroys the whole popup.
		title.text = "[ffc75a]" + L.Announcement_1;
		button.GetComponentInChildren<UILabel>().text = L.Announcement_2;
		button.GetComponentInChildren<CButton>().ClickHandler+=
			(sender)=>
			{
				DestroyObject(gameObject);
			}
		;
	}
	
	private IEnumerator Start()
	{
		panel.SetActive(false);
		yield return null;

		string text = ActivityM.GetTempAnnouncement();

		// A temporary announcement skips the download entirely.
		if(!string.IsNullOrEmpty(text))
		{
			panel.SetActive(true);
			SetAnnouncement(text);
			yield break ;
		}
		
		while ( SceneM.IsLoading )
		{
			yield return null;
		}
		string urlAddr = GameSetting.GetAnnouncementUrl();
		
		WWW www = new WWW(urlAddr);
		while (!www.isDone) 
		{
			yield return null;
		}
		yield return new WaitForSeconds(1);
		if(string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text))
		{
			panel.SetActive(true);
			SetAnnouncement(www.text);
		}
	}
	
	public void SetAnnouncement(string data)
	{
		print(data);
		XmlDocument document = new XmlDocument();
		// With no resolver, external DTDs and entities referenced by the XML are not fetched.
		document.XmlResolver = null;
		document.LoadXml(data);
		XmlNode xmlAnnouncement = document.SelectSingleNode("Announcement");
		XmlNodeList childNodes = xmlAnnouncement.ChildNodes;
		foreach( XmlNode node in childNodes)
		{
			PerseXml(node);
		}
	}
	
	/// <summary>
	/// Type picks the prefab, and Height sets the y position as a negative value; for example,
	/// Height="120" places the entry at y = -120. Height must parse as an integer, and unknown
	/// types are skipped.
	/// </summary>
	void PerseXml(XmlNode node)
	{
		XmlElement element = node as XmlElement;
		string type = element.GetAttribute("Type");
		int height =- int.Parse(element.GetAttribute("Height"));
		
		var pos = Vector3.zero;
		GameObject instance;
		switch(type)
		{
		case "Title":
			instance = GameObjectLoader.InstantiateLayer(titlePrefab, labels.transform);
			instance.SetActive(true);
			pos = instance.transform.localPosition;
			instance.transform.localPosition = new Vector3(pos.x,height,pos.z);
			foreach(XmlNode child in node.ChildNodes)
			{
				XmlElement childEle = child as XmlElement;
				// Only Label children set the text; if there are several, the last one wins.
				if(child.Name=="Label")
				{
					instance.GetComponentInChildren<UILabel>().text = childEle.InnerText;
				}
			}
			break;
		case "Content":
			instance = GameObjectLoader.InstantiateLayer(contentPrefab, labels.transform);
			instance.SetActive(true);
			pos = instance.transform.localPosition;
			instance.transform.localPosition = new Vector3(pos.x,height,pos.z);
			foreach(XmlNode child in node.ChildNodes)
			{
				XmlElement childEle = child as XmlElement;
				if(child.Name=="Label")
				{
					instance.GetComponentInChildren<UILabel>().text = childEle.InnerText;
				}
			}
			break;
		case "Image":
			instance = GameObjectLoader.InstantiateLayer(imagePrefab, labels.transform);
			instance.SetActive(true);
			pos = instance.transform.localPosition;
			instance.transform.localPosition = new Vector3(pos.x,height,pos.z);
			foreach(XmlNode child in node.ChildNodes)
			{
				if(child.Name=="Url")
				{
					// Each Url child starts its own image download into this entry.
					StartCoroutine(DownLoadImage(instance,child.InnerText));
				}
				else if(child.Name=="Click")
				{
					// The handler reads the Click node's text when pressed and opens it with
					// Application.OpenURL.
					var childCur = child;
					instance.GetComponentInChildren<CButton>().ClickHandler += (sender)=>
					{
						string url = childCur.InnerText;
						Application.OpenURL(url);
					};
				}
			}
			break;
		default:
			break;
		}
	}

	private IEnumerator DownLoadImage(GameObject image,string url)
	{
		// While a temporary announcement is set, a fixed local texture is used instead of the URL
		// image.
		if(!string.IsNullOrEmpty(ActivityM.GetTempAnnouncement()))
		{
			//此处为传进来的预览
			ResourceCtr.DownLoad("Textures/monsterHalfIcon/activity_image",(ob)=>{
				// The entry may be destroyed before the load completes, in which case the callback
				// returns without touching it.
				if(image==null)
				{
					return;
				}
				var tex = image.GetComponentInChildren<UITexture>();
				
				tex.mainTexture = ob as Texture;
				tex.MakePixelPerfect();
			} );
			yield break;
		}

		WWW www = new WWW(url);
		while (!www.isDone) 
		{
			yield return null;
		}
		// A missing texture leaves the entry unchanged; on success, MakePixelPerfect sizes the
		// widget to the texture's pixel size.
		if(www.texture != null)
		{
			var tex = image.GetComponentInChildren<UITexture>();
			tex.mainTexture = www.texture;
			tex.MakePixelPerfect();
		}
	}
}
