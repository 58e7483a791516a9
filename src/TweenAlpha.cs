using UnityEngine;
using UnityEngine.UI;

public class TweenAlpha : MonoBehaviour  
{
	public float duration = 1f;
	
	Image _imageCache;


	void Start ()
	{
		_imageCache = GetComponent<Image>();
	}
	
	public void TweenRestart()
	{
		_imageCache.enabled = false;
	}
	
	public void Tween()
	{
		SoundController.instance.PlayScreenSpash();
		// Color channels run from 0 to 1, so these values are clamped to opaque white.
		// CrossFadeColor then fades the renderer's alpha, set back to 1 here, to 0.
		_imageCache.color = new Color(255f, 255f, 255f, 255f);
		_imageCache.enabled = true;
		_imageCache.canvasRenderer.SetAlpha(1f);
		_imageCache.CrossFadeColor(new Color(_imageCache.color.r, _imageCache.color.g, _imageCache.color.b, 0f), duration, true, true);
	}
}
