/*
 * Sends the Escape key to the back-button handler pushed most recently, keeping handlers on a
 * stack that components push when enabled and pop when disabled. Tick is meant to be polled, and
 * it ignores input while an alert or the activity indicator is open. With an empty stack it opens
 * the pause panel during play or the quit panel otherwise.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Melreza;

public class BackButtonController : Singleton<BackButtonController>
{
    Stack<BackButtonInterface> backStack;

    protected override void Initialize () {
        base.Initialize();
        this.backStack = new Stack<BackButtonInterface>();
    }

    public bool Tick() {
        //如果正在显示弹出框，则不能点击返回按钮
        if (AlertViewController.Instance.IsActive()) {
            return false;
        }
        //如果加载状态指示器加载，不能点击返回按钮
        if (ActivityIndicatorController.Instance.Opened()) {
            return false;
        }
        if (Input.GetKeyDown(KeyCode.Escape)) {
            //强制点击返回按钮
            if (backStack.Count == 0) {
                UIController ui = Object.FindObjectOfType<UIController>();
                if (ui.ingamePanel.gameObject.activeSelf) {
                    // No pause panel is opened over the game-over screen.
                    if (!ui.ingamePanel.gameoverPanel.gameObject.activeSelf) {
                        ui.ingamePanel.pausePanel.gameObject.SetActive(true);
                    }
                } else {
                    ui.quitPanel.SetActive(true);
                }
                // Only this fallback path returns true; a press handled by a stacked handler
                // returns false.
                return true;
            } else {
                //弹出最上层的
                BackButtonInterface bb = backStack.Pop();
                //获取既得到又把它再次压进栈
                backStack.Push(bb);
                //调用点击返回的方法
                bb.BackAction();
            }
        }
        return false;
    }

    public void Push(BackButtonInterface bb) {
        backStack.Push(bb);
    }

    public void Pop() {
        // Popping an empty stack is ignored.
        if (backStack.Count > 0) {
            backStack.Pop();
        }
    }
}
