/*
 * Shows short coloured texts that rise and fade, each in a pooled text object spawned at the box's
 * position.
 */
using System.Collections;
using PixelGTA.Scripts;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ReusableGameObject))]
public class MassageBox : MonoBehaviour
{
	public float BaseDuration = 2;
	private Vector3 _startPos;

	private ReusableGameObject _textField;

	public float Duration
	{
		// The time is shared among visible texts: a base of 2 with four active gives 0.5 seconds,
		// so texts clear faster when many stack up.
		get { return BaseDuration / _textField.ActiveGameObjects; }
	}

	private IEnumerator Start()
	{
		_textField = GetComponent<ReusableGameObject>();
		yield return new WaitForEndOfFrame();

		_startPos = transform.position;
	}

	public void ShowText(string text, Color color)
	{
		if (!_textField)
			return;

		var box = _textField.Spawn(_startPos, -1, transform);

		var field = box.GetComponent<Text>();
		field.text = text;
		field.color = color;

		StartCoroutine(ShowFading(box, field));
	}

	private IEnumerator ShowFading(GameObject textBox, Text field)
	{
		field.CrossFadeAlpha(0f, 2f, false);

		var time = 0f;
		while(time < Duration)
		{
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;

			// Duration is read every frame, so the rise speed follows the current number of active
			// texts.
			textBox.transform.position += GameData.Ratio * 5 * Vector3.up / Duration;
		}

		_textField.Despawn(textBox);
	}
}
