/*
 * Controls a coin offer dialog. While it is active, the buttons in the static buttonsToBeDisabled
 * array are made non-interactable and their TimerButton flags are forced. On disable they are
 * re-enabled and the static callback runs. The static fields are read at enable and disable time,
 * so they must be set before the dialog is shown. The ad choice is forwarded to the SelectChoppa
 * found at Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OfferCoinsDialog : MonoBehaviour
{
    SelectChoppa selectChoppa;
    
    GameObject adButton;

    public static Button[] buttonsToBeDisabled = null;
    public static Action callback = null;

    private void Awake()
    {
        adButton = transform.Find("Dialog/Ads").gameObject;
    }

    IEnumerator SelectButtonLater(GameObject button)
    {
        // Waiting one frame lets the dialog finish enabling, and clearing the selection first
        // makes the ad button register as newly selected.
        yield return null;

        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(button);
    }

    void OnEnable()
    {
        if (buttonsToBeDisabled != null)
        {
            foreach (Button button in buttonsToBeDisabled)
            {
                button.interactable = false;

                if (button.GetComponent<TimerButton>() != null)
                {
                    button.GetComponent<TimerButton>().forceInteractableToDisabled = true;
                }
            }
        }
        
        StartCoroutine(SelectButtonLater(adButton));
    }
    
    private void OnDisable()
    {
        if (buttonsToBeDisabled != null)
        {
            foreach (Button button in buttonsToBeDisabled)
            {
                button.interactable = true;
                
                if (button.GetComponent<TimerButton>() != null)
                {
                    button.GetComponent<TimerButton>().forceInteractableToDisabled = false;
                }
            }
        }

        if (callback != null)
        {
            callback();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        selectChoppa = FindObjectOfType<SelectChoppa>();
    }

    public void CloseDialog()
    {
        gameObject.SetActive(false);
    }

    public void CoinsWithAd()
    {
        selectChoppa.CoinsWithAd();
    }
}
