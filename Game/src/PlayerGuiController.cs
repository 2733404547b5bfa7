/*
 * Drives one player's overhead display: a text line, four button icons, and health and revive
 * bars. Timed messages from SetMessage show only while no control prompt holds the text.
 * ControlPromptAcive claims the text and one icon for a PromptType, and only ControlPromptDeactive
 * with the same type releases them. After a release, Update pauses for a short cooldown before it
 * shows messages again. The bars scale their x from a 0-to-1 fraction, and showing the revive bar
 * hides the health bar until the next health update.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerGuiController : MonoBehaviour
{
    public Text playerText;
    public GameObject buttonAObj, buttonBObj, buttonXObj, buttonYObj;

    public GameObject HealthBarRoot;
    public GameObject HeathBarObj;

    public GameObject ReviveBarRoot;
    public GameObject ReviveBarObj;

    bool controlPromptActive;

    float currentMessageTime;
    string currentMessage;

    /// <summary>
    /// Full x scale of a bar. For example, a percent of 0.5 gives a scale of 1.
    /// </summary>
    float barLength = 2f;

    void Start()
    {
        ReviveBarRoot.SetActive(false);
        HealthBarRoot.SetActive(false);
        buttonAObj.SetActive(false);
        buttonBObj.SetActive(false);
        buttonXObj.SetActive(false);
        buttonYObj.SetActive(false);
        playerText.text = "";
    }


    float currentCoolDown;
    /// <summary>
    /// Seconds that Update stays idle after a prompt is released, so the cleared text stays blank
    /// before a running message reappears.
    /// </summary>
    float coolDown = .3f;
    // Update is called once per frame
    void Update()
    {
        // While cooling down, the message timer is not counted down either, so a pending message
        // resumes with the time it had left.
        if (currentCoolDown > 0)
        {
            currentCoolDown -= Time.deltaTime;
            return;
        }
        
        if (currentMessageTime > 0)
        {
            currentMessageTime -= Time.deltaTime;

            if (!controlPromptActive)
            {
                if (playerText.text != currentMessage)
                {
                    playerText.text = currentMessage;
                }
            }
        }
        else
        {
            // Expired messages clear only text that a prompt does not own.
            if (!controlPromptActive)
            {
                if (playerText.text != "")
                {
                    playerText.text = "";
                }
            }
        }

    }

    /// <summary>
    /// A new message replaces the old one and restarts the timer with `time` seconds, which Update
    /// counts down.
    /// </summary>
    public void SetMessage(string message, float time)
    {
        Debug.Log(transform.parent.name + " SetMessage: " + message);
        currentMessageTime = time;
        currentMessage = message;
    }

    PromptType currentPrompt;

    public void ControlPromptAcive(string message, ButtonType button, PromptType curPrompt)
    {
        currentPrompt = curPrompt;

        // A new prompt cancels any cooldown left from a released one.
        currentCoolDown = 0f;
        
        controlPromptActive = true;
        playerText.text = message;

        switch(button)
        {
            case ButtonType.ButtonA:
                buttonAObj.SetActive(true);
                buttonBObj.SetActive(false);
                buttonXObj.SetActive(false);
                buttonYObj.SetActive(false);
                break;
            case ButtonType.ButtonB:
                buttonAObj.SetActive(false);
                buttonBObj.SetActive(true);
                buttonXObj.SetActive(false);
                buttonYObj.SetActive(false);
                break;
            case ButtonType.ButtonX:
                buttonAObj.SetActive(false);
                buttonBObj.SetActive(false);
                buttonXObj.SetActive(true);
                buttonYObj.SetActive(false);
                break;
            case ButtonType.ButtonY:
                buttonAObj.SetActive(false);
                buttonBObj.SetActive(false);
                buttonXObj.SetActive(false);
                buttonYObj.SetActive(true);
                break;
            case ButtonType.None:
                buttonAObj.SetActive(false);
                buttonBObj.SetActive(false);
                buttonXObj.SetActive(false);
                buttonYObj.SetActive(false);
                break;
        }
    }

    public void ControlPromptDeactive(PromptType deactivatePrompt)
    {
        // A release for a type other than the current one is ignored, so one prompt cannot clear
        // another's text and icon.
        if(deactivatePrompt == currentPrompt)
        {
            controlPromptActive = false;
            currentPrompt = PromptType.None;
            buttonAObj.SetActive(false);
            buttonBObj.SetActive(false);
            buttonXObj.SetActive(false);
            buttonYObj.SetActive(false);
            currentCoolDown = coolDown;
            playerText.text = "";
        }

    }

    public void SetHealthPercentage(float healthPercent)
    {
        if(!HealthBarRoot.activeSelf)
        {
            HealthBarRoot.SetActive(true);
        }
        Vector3 newScale = HeathBarObj.transform.localScale;
        newScale.x = barLength * healthPercent;
        HeathBarObj.transform.localScale = newScale;
    }

    public void SetRevivePercentage(float revivePercent)
    {
        // The revive bar replaces the health bar. SetHealthPercentage turns the health bar back on
        // but leaves the revive bar shown.
        if (HealthBarRoot.activeSelf)
        {
            HealthBarRoot.SetActive(false);
        }
        if(!ReviveBarRoot.activeSelf)
        {
            ReviveBarRoot.SetActive(true);
        }
        Vector3 newScale = ReviveBarObj.transform.localScale;
        newScale.x = barLength * revivePercent;
        ReviveBarObj.transform.localScale = newScale;
    }
}
