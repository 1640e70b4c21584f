/*
 * Shows one persistent popup with either a single OK button or a Yes/No pair, and can freeze game
 * time while it is open. Show and Confirm set the texts, toggle the buttons, activate the popup
 * and may save the current time scale. Close, Yes and No hide it, restore the saved scale if time
 * is at zero, and clear the callback; Yes and No first pass the choice to it.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class GenricPopup : MonoBehaviour {
	public Text title;
	public Text message;
	public Button ok;
	public Button yes;
	public Button no;
	
	/// <summary>
	/// The first copy to run Start sets this; later copies destroy themselves, and Instance returns
	/// null until then.
	/// </summary>
	static GenricPopup instance;
	
	/// <summary>
	/// The time scale saved when a call pauses the game, put back when the popup is hidden.
	/// </summary>
	float lastTimeScale;

	Action<eConfirmChoice> confirmCallback;

	bool m_isVisible = false;

	void Start () {
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			gameObject.SetActive(false);
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}

	public static GenricPopup Instance
	{
		get{ return instance;}
	}

	public bool IsPopupVisible
	{
		get{ return m_isVisible;}
	}

	public void Show(string title, string msg, bool pauseGame = false)
	{
		// Moves the popup to the end of its parent's children so it draws over its siblings.
		transform.SetAsLastSibling();
		this.title.text = title;
		this.message.text = msg;
		this.yes.gameObject.SetActive(false);
		this.no.gameObject.SetActive(false);
		this.ok.gameObject.SetActive(true);
		gameObject.SetActive(true);
		if(pauseGame)
		{
			lastTimeScale = Time.timeScale;
			Time.timeScale = 0;
		}
		m_isVisible = true;
	}

	public void Confirm(string title, string msg,bool pauseGame, Action<eConfirmChoice> callback)
	{
		transform.SetAsLastSibling();
		this.confirmCallback = callback;
		this.title.text = title;
		this.message.text = msg;
		this.yes.gameObject.SetActive(true);
		this.no.gameObject.SetActive(true);
		this.ok.gameObject.SetActive(false);
		gameObject.SetActive(true);
		if(pauseGame)
		{
			lastTimeScale = Time.timeScale;
			Time.timeScale = 0;
		}
		m_isVisible = true;
	}

	public void Close()
	{
		gameObject.SetActive(false);
		if(Time.timeScale == 0)
		{
			Time.timeScale = lastTimeScale;
		}
		this.confirmCallback = null;
		m_isVisible = false;
	}

	public void Yes()
	{
		gameObject.SetActive(false);
		if(Time.timeScale == 0)
		{
			Time.timeScale = lastTimeScale;
		}
		// The choice is reported after time is restored, so the callback runs with the game
		// unpaused.
		this.confirmCallback(eConfirmChoice.Yes);
		this.confirmCallback = null;
		m_isVisible = false;
	}

	public void No()
	{
		gameObject.SetActive(false);
		if(Time.timeScale == 0)
		{
			Time.timeScale = lastTimeScale;
		}
		this.confirmCallback(eConfirmChoice.No);
		this.confirmCallback = null;
		m_isVisible = false;
	}
}
