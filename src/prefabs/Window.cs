/*
 * Hosts one Page at a time inside content. Awake stores itself as the static instance, maps each
 * configured page by its runtime type and hides the window. All static calls go through that
 * instance, so Awake must have run first. Show looks up the page (instantiating it under content
 * on first use), hides any current page, activates window then page, sets the title and calls
 * Switcher.MaybeToggle. _current is non-null exactly while the window is active, which Validate
 * checks in DEBUG builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using drataVio.core;
using drataVio.models;
using prefabs.ui;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
public class Window : MonoBehaviour {

	public Text titleText;

	public GameObject content;

	public Page[] pages;
	
	public ui.hud.HudSteady hudSteady;

	/// <summary>
	/// Keyed by each page's concrete type. Two pages of the same type in pages would make
	/// Dictionary.Add throw in Awake.
	/// </summary>
	private Dictionary<Type, Page> _pages;

	private Page _current;
	
	/// <summary>
	/// Assigned in Awake. Until then GetInstance returns null and every static method throws.
	/// </summary>
	private static Window _instance;
	
	
	static Window GetInstance() {
		return _instance;
	}

	public void OnCloseClick() {
		scene.audio.Sound.WINDOW_CLOSE.Play();
		HideWindow();
	}

	public static bool IsVisible() {
		return GetInstance().gameObject.activeSelf;
	}

	public static void Show<T>() where T : Page {
		var instance = GetInstance();
		
		// Only this overload returns early for the page already shown. The init overload always
		// re-runs ShowWindow and init.
		if (instance._current is T) { // already visible
			return;
		}

		scene.audio.Sound.WINDOW_OPEN.Play();
		
		instance.ShowWindow(instance.GetPage<T>(), null);
	}

	public static void Show<T>(Action<T> init) where T : Page {
		if(init == null) {
			throw new ArgumentException("init is null");
		}
		var instance = GetInstance();
		
		scene.audio.Sound.WINDOW_OPEN.Play();
		instance.ShowWindow(instance.GetPage<T>(), init);
	}
	
	public static void Hide() {
		var instance = GetInstance();

		scene.audio.Sound.WINDOW_CLOSE.Play();
		instance.HideWindow();
	}

	public static void HideSilently() {
		var instance = GetInstance();
		instance.HideWindow();
	}

	public static void Refresh() {
		var instance = GetInstance();
		
		// Unity's bool conversion is false for a null or destroyed page, so nothing changes when
		// no page is shown.
		if (instance._current) {
			instance.titleText.text = instance._current.GetTitle();
		}
	}
	
	
	void Awake() {
		_instance = this;

		_pages = new Dictionary<Type, Page>(pages.Length);
		foreach (var p in pages) {
			_pages.Add(p.GetType(), p);
		}
		
		// Starts hidden, keeping the rule that an active window always has a current page.
		gameObject.SetActive(false);
	}


	/// <summary>
	/// Calls are compiled away unless DEBUG is defined.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG")]
	void Validate() {
		if (_current) {
			if (!gameObject.activeSelf) {
				throw new InvalidOperationException("current = " + _current.GetType().Name + ", but window not active");
			}

			if (!_current.gameObject.activeSelf) {
				throw new InvalidOperationException("current = " + _current.GetType().Name + ", but page not active");
			}
		} else {
			if (gameObject.activeSelf) {
				throw new InvalidOperationException("no current, but window active");
			}

			var activePages = pages
				.Where(p => p.gameObject.activeSelf)
				.Select(p => p.GetType().Name)
				.ToArray();

			if (activePages.Length != 0) {
				throw new InvalidOperationException("no current, but page(s) " + string.Join(", ", activePages) + " active");
			}
		}
	}
	
	public void HideWindow() {
		// Hides the window before the page. MaybeToggle then runs even when no page was current.
		gameObject.SetActive(false);
		if (_current) {
			HideCurrent();
		}

		Switcher.MaybeToggle();
	}
	
	private void HideCurrent() {
		_current.SetActive(false);
		_current = null;
	}
	
	private void ShowWindow<T>(T t, Action<T> init) where T : Page {
		if (_current) {
			HideCurrent();
		}

		// _current is set before init runs, so init can close the window through HideWindow, which
		// clears _current.
		gameObject.SetActive(true);
		_current = t;

		if(init != null) {
			init(t);
			
			// init closed the window, so the page is never activated and the title is left as is.
			if(_current == null) {
				Debug.LogWarning("Window " + typeof(T).Name + " self-closed after init()");
				return;
			}
		}
		
		hudSteady.SetOldSprite();
		// The page's own enable handlers run here and may also close the window, which is checked
		// right after.
		t.SetActive(true);
		
		if(_current == null) {
			Debug.LogWarning("Window " + typeof(T).Name + " self-closed after SetActive(true)");
			return;
		}
		
		titleText.text = _current.GetTitle();

		Switcher.MaybeToggle();
	}

	private T GetPage<T>() where T : Page {
		Page tab;
		
		if (!_pages.TryGetValue(typeof(T), out tab)) {
			throw new InvalidOperationException("page not found (type = " + typeof(T) + ")");
		}
		
		// When the stored page is not instantiated, content.AddInstance creates one and replaces
		// the dictionary entry, so later calls reuse that instance.
		if (!tab.IsInstantiated()) {
			_pages[typeof(T)] = tab = content.AddInstance(tab);
		}

		return tab as T;
	}
	
}

}
