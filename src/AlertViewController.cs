/*
 * Creates one alert dialog from the "AlertView" resource, hides it and keeps it across scene
 * loads, then lets callers show it as a one-button notice or a two-button confirmation. Each show
 * method activates the dialog, picks which button panel is visible, sets the title and stores the
 * callbacks on the view for its buttons to run.
 */
using System;
using UnityEngine;
using Melreza;

public class AlertViewController : Singleton<AlertViewController>
{
    public AlertView alertView;
    protected override void Initialize() {
        base.Initialize();
        GameObject o = UnityEngine.Object.Instantiate(Resources.Load("AlertView")) as GameObject;
        UnityEngine.Object.DontDestroyOnLoad(o);
        // Starts hidden, so IsActive reports false until Show or Confirm is called.
        o.SetActive(false);
        alertView = o.GetComponent<AlertView>();
    }

    public bool IsActive()
    {
        return this.alertView.gameObject.activeSelf;
    }


    public void Show(String title, Action action = null)
    {
        this.alertView.gameObject.SetActive(true);
        this.alertView.confirmRootPanel.SetActive(false);
        this.alertView.okRootPanel.SetActive(true);
        Debug.Log("action -->"+ action);
        this.alertView.okAction = action;
        this.alertView.titleText.text = title;
    }

    public void Confirm(String title, Action okAction, Action cancelAction)
    {
        this.alertView.gameObject.SetActive(true);
        this.alertView.confirmRootPanel.SetActive(true);
        this.alertView.okRootPanel.SetActive(false);
        this.alertView.okAction = okAction;
        this.alertView.cancelAction = cancelAction;
        this.alertView.titleText.text = title;
    }

    /// <summary>
    /// Unlike the three-argument overload, this one also sets both button labels; the shorter one
    /// leaves whatever labels were last set.
    /// </summary>
    public void Confirm(String title, String okTitle, Action okAction, String cancelTitle, Action cancelAction)
    {
        this.alertView.gameObject.SetActive(true);
        this.alertView.confirmRootPanel.SetActive(true);
        this.alertView.okRootPanel.SetActive(false);
        this.alertView.okAction = okAction;
        this.alertView.cancelAction = cancelAction;
        this.alertView.okText.text = okTitle;
        this.alertView.cancelText.text = cancelTitle;
        this.alertView.titleText.text = title;
    }

}
