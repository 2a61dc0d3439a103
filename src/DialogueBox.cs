using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's dialog: a title, a text and up to buttonLabels.Length buttons, each running its
/// onDialogClick when pressed.
/// </summary>
public class DialogueBox : MonoBehaviour
{
	public static DialogueBox Instance;
	public UILabel titleLabel;
	public UILabel textLabel;
	public UILabel[] buttonLabels;
	public GameObject closeButton;
	Dictionary<string, onDialogClick> buttons = new Dictionary<string, onDialogClick>();
	bool closeOnPress;
	
	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// A message whose one button closes the dialog.
	/// </summary>
	public void Notify(string _title, string _text, string _button)
	{
		Dictionary<string, onDialogClick> _d = new Dictionary<string, onDialogClick>();
		_d.Add(_button, Close);
		Create(_title, _text, _d, false, false);
	}
	
	/// <summary>
	/// A message with no button, such as "Connecting"; the caller closes it.
	/// </summary>
	public void Create(string _title, string _text)
	{
		Create(_title, _text, new Dictionary<string, onDialogClick>(), false, false);
	}
	
	/// <summary>
	/// _closeOnPress closes the dialog before a button's action runs; _showCloseButton offers the
	/// close button as well.
	/// </summary>
	public void Create(string _title, string _text, Dictionary<string, onDialogClick> _buttons, bool _closeOnPress, bool _showCloseButton)
	{
		gameObject.SetActive(true);
		titleLabel.text = _title;
		textLabel.text = _text;
		buttons = _buttons;
		closeOnPress = _closeOnPress;
		List<string> _names = new List<string>(_buttons.Keys);
		for(int i=0;i<buttonLabels.Length;i++)
		{
			buttonLabels[i].gameObject.SetActive(i<_names.Count);
			buttonLabels[i].text = i<_names.Count ? _names[i] : "";
		}
		closeButton.SetActive(_showCloseButton);
	}
	
	public void Close()
	{
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The press of the button labelled _button.
	/// </summary>
	void Press(string _button)
	{
		onDialogClick _click;
		if(!buttons.TryGetValue(_button, out _click))
			return;
		if(closeOnPress)
			Close();
		_click();
	}
}
