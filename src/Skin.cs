/*
 * Keeps a sprite or UI image matched to the current weather. Start and Update compare ResIndex
 * with GameManager's WeatherIndex. On a change, a temporary copy of the current look is made and
 * faded out. OnSkin then swaps in the cloud, mountain, glow or sky sprite from
 * WeatherResManager.ResList at that index, so the old look fades away as the new one appears.
 */
using UnityEngine;
using UnityEngine.UI;

public class Skin : MonoBehaviour 
{

	public enum Type
	{
		Cloud,
		Mountain,
		Glow,
		Sky
	};

	public Type CurType;

	public int ResIndex;

	private GameManager.WeatherType m_WT;

	private void Start () 
	{
		// WeatherIndex must be a valid index into WeatherResManager.ResList.
		ResIndex = GameManager.Instance.WeatherIndex;
		OnSkin();
	}
	
	void Update()
	{
		if(ResIndex != GameManager.Instance.WeatherIndex)
		{
			ResIndex = GameManager.Instance.WeatherIndex;

			// The copy must be made before OnSkin, because it reads the sprite that OnSkin is
			// about to replace.
			CreateFadeOutLayer();
			OnSkin();
		}
	}

	private void CreateFadeOutLayer()
	{
		// The copy is a sibling under the same parent, so copying local position, rotation and
		// scale lines it up with this object.
		GameObject sprt = new GameObject(gameObject.name);
		float timeFade = 0.45f;
		
		sprt.transform.parent = gameObject.transform.parent;
		
		// Objects without a SpriteRenderer are treated as UI and need an Image and a
		// RectTransform. That branch copies overrideSprite, position, scale, size and anchors, but
		// not rotation.
		if(gameObject.GetComponent<SpriteRenderer>())
		{
			sprt.AddComponent<SpriteRenderer>();
			
			sprt.GetComponent<SpriteRenderer>().sprite = gameObject.GetComponent<SpriteRenderer>().sprite;
			sprt.GetComponent<SpriteRenderer>().sortingLayerID = gameObject.GetComponent<SpriteRenderer>().sortingLayerID;
			sprt.GetComponent<SpriteRenderer>().sortingOrder = gameObject.GetComponent<SpriteRenderer>().sortingOrder;
			
			sprt.transform.localPosition = gameObject.transform.localPosition;
			sprt.transform.localRotation = gameObject.transform.localRotation;
			sprt.transform.localScale = gameObject.transform.localScale;
			
			iTween.FadeTo(sprt, iTween.Hash("alpha", 0, "time", timeFade));
		}
		else
		{
			sprt.AddComponent<Image>();
			
			sprt.GetComponent<Image>().overrideSprite = gameObject.GetComponent<Image>().overrideSprite;
			
			sprt.GetComponent<Image>().rectTransform.localPosition = gameObject.GetComponent<RectTransform>().localPosition;
			sprt.GetComponent<Image>().rectTransform.localScale = gameObject.GetComponent<RectTransform>().localScale;
			sprt.GetComponent<Image>().rectTransform.sizeDelta = gameObject.GetComponent<RectTransform>().sizeDelta;
			sprt.GetComponent<Image>().rectTransform.anchorMax = gameObject.GetComponent<RectTransform>().anchorMax;
			sprt.GetComponent<Image>().rectTransform.anchorMin = gameObject.GetComponent<RectTransform>().anchorMin;

			// Both branches fade over 0.45 s, and the copy is destroyed 0.1 s after the fade ends.
			sprt.GetComponent<Image>().CrossFadeAlpha(0, timeFade, false);
		}
		
		Destroy(sprt, timeFade + 0.1f);
	}

	private void OnSkin()
	{
		// Each case writes the matching field of the weather entry: SpriteRenderer.sprite for
		// scene objects and Image.overrideSprite for UI.
		switch(CurType)
		{
		case Type.Cloud:
			if(gameObject.GetComponent<SpriteRenderer>())
			{
				gameObject.GetComponent<SpriteRenderer>().sprite = WeatherResManager.Instance.ResList[ResIndex].Cloud;
			}
			else
			{
				gameObject.GetComponent<Image>().overrideSprite = WeatherResManager.Instance.ResList[ResIndex].Cloud;
			}
			break;

		case Type.Mountain:
			if(gameObject.GetComponent<SpriteRenderer>())
			{
				gameObject.GetComponent<SpriteRenderer>().sprite = WeatherResManager.Instance.ResList[ResIndex].Mountain;
			}
			else
			{
				gameObject.GetComponent<Image>().overrideSprite = WeatherResManager.Instance.ResList[ResIndex].Mountain;
			}
		break;

		case Type.Glow:
				if(gameObject.GetComponent<SpriteRenderer>())
				{
					gameObject.GetComponent<SpriteRenderer>().sprite = WeatherResManager.Instance.ResList[ResIndex].Glow;
				}
				else
				{
					gameObject.GetComponent<Image>().overrideSprite = WeatherResManager.Instance.ResList[ResIndex].Glow;
				}
			break;

		case Type.Sky:
				if(gameObject.GetComponent<SpriteRenderer>())
				{
					gameObject.GetComponent<SpriteRenderer>().sprite = WeatherResManager.Instance.ResList[ResIndex].Sky;
				}
				else
				{
					gameObject.GetComponent<Image>().overrideSprite = WeatherResManager.Instance.ResList[ResIndex].Sky;
				}
			break;
		}
	}

}
