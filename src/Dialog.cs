using System;
using System.Collections.Generic;
using drataVio.core;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene-wide modal message box with one or two buttons; each button closes it and then calls its
/// callback. A dialog asked for while another is open waits until that one closes.
/// </summary>
public class Dialog : MonoBehaviour
{
    public Text titleText;
    public Text messageText;
    public Button yesButton;
    public Text yesLabel;
    public Button noButton;
    public Text noLabel;

    private static Dialog _instance;
    private readonly Queue<Action> _waiting = new Queue<Action>();
    private Action _onYes;
    private Action _onNo;

    public static void Ok(string title, string text, Action onOk = null)
    {
        Show(title, text, Models.i18n.Get("ok"), onOk);
    }

    public static void Error(string text, Action onOk = null)
    {
        Show(Models.i18n.Get("error"), text, Models.i18n.Get("ok"), onOk);
    }

    public static void Show(string title, string text, string button, Action onClose)
    {
        Open(title, text, button, onClose, null, null);
    }

    /// <summary>
    /// "No" only closes the dialog.
    /// </summary>
    public static void YesNo(string title, string text, Action onYes)
    {
        Open(title, text, Models.i18n.Get("yes"), onYes, Models.i18n.Get("no"), null);
    }

    /// <summary>
    /// Asks to spend the coins and runs the action on yes; the server checks the coins. A player
    /// with fewer coins gets the coin shop instead, with its hint.
    /// </summary>
    public static void ConfirmBuy<T>(int coins, AbstractAction<T> action, string title = null, string message = null) where T : AResult
    {
        if (Models.user.coin < coins)
        {
            scene.ui.UiController.overlay.ShowCoinShop(true);
            return;
        }
        YesNo(title ?? Models.i18n.Get("buy.confirm.title"),
            message ?? Models.i18n.Get("buy.confirm.text", "price", coins.ToString("N0")),
            () => action.Run());
    }

    public static bool IsVisible()
    {
        return _instance.gameObject.activeSelf;
    }

    private static void Open(string title, string text, string yes, Action onYes, string no, Action onNo)
    {
        var dialog = _instance;
        Action show = () => dialog.Display(title, text, yes, onYes, no, onNo);
        if (dialog.gameObject.activeSelf) dialog._waiting.Enqueue(show);
        else show();
    }

    void Awake()
    {
        _instance = this;
        yesButton.onClick.AddListener(() => Close(_onYes));
        noButton.onClick.AddListener(() => Close(_onNo));
        gameObject.SetActive(false);
    }

    private void Display(string title, string text, string yes, Action onYes, string no, Action onNo)
    {
        titleText.text = title;
        messageText.text = text;
        yesLabel.text = yes;
        _onYes = onYes;
        // A one-button dialog hides the second button.
        noButton.SetActive(no != null);
        noLabel.SetActive(no != null);
        noLabel.text = no;
        _onNo = onNo;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// The callback may open a new dialog; otherwise the next waiting one shows.
    /// </summary>
    private void Close(Action callback)
    {
        gameObject.SetActive(false);
        if (callback != null) callback();
        if (!gameObject.activeSelf && _waiting.Count > 0) _waiting.Dequeue()();
    }
}
