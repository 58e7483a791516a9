using UnityEngine;
using UnityEngine.UI;

public class TweenAlpha : MonoBehaviour  
{
	public float duration = 1f;
	
	Image _imageCashe;


	void Start ()
	{
		_imageCashe = GetComponent<Image>();
	}
	
	public void TweenRestart()
	{
		_imageCashe.enabled = false;
	}
	
	public void Tween()
	{
		SoundController.instance.PlayScreenSpash();
		// Color channels run from 0 to 1, so these values are clamped to opaque white.
		// CrossFadeColor then fades the renderer's alpha, set back to 1 here, to 0.
		_imageCashe.color = new Color(255f, 255f, 255f, 255f);
		_imageCashe.enabled = true;
		_imageCashe.canvasRenderer.SetAlpha(1f);
		_imageCashe.CrossFadeColor(new Color(_imageCashe.color.r, _imageCashe.color.g, _imageCashe.color.b, 0f), duration, true, true);
	}
}
