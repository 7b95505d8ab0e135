using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIProgressBar : MonoBehaviour
{
	private Slider _slider;
	
	void Awake()
	{
		_slider = GetComponent<Slider>();
	}

	/// <param name="maxValue">МаксимальноезначениеДанных</param>
	/// <param name="needValue">Целевое значение</param>
	/// <param name="oldValue">Начальное значение</param>
	/// <param name="needAnimation">Нужена ли анимация</param>
	public void SetData(float maxValue, float needValue, float oldValue, bool needAnimation)
	{
		// Set first, so the values below are not clamped to the old maximum.
		_slider.maxValue = maxValue;
		// Floor of 5% fill. For example, a max of 100 shows at least 5.
		var minValue = maxValue / 20;
		//Ограничиваем пределы
		var localOldValue = Mathf.Clamp(oldValue, minValue, maxValue);
		var localNeedValue = Mathf.Clamp(needValue, minValue, maxValue);

		//Если анимация нужна, то выставляем начальное значение,
		//а после задержки анимируем до целевого значения
		//Иначе - выставляем целевое значение
		if (needAnimation)
		{
			_slider.value = localOldValue;
			// Holds the start value for 2 s, then tweens for 0.6 s.
			_slider.DOValue(localNeedValue, 0.6f).SetDelay(2);
		}
		else
		{
			_slider.value = localNeedValue;
		}
	}
}
