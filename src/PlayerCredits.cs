/*
 * Shows the player's credit balance in a UI text, filling it once at start and again each time a
 * credit-update event is published.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerCredits : MonoBehaviour
{
    public Text creditText;
    PlayerController playerController;

    private void Awake()
    {
        // Fetched in Awake so Start and the event handler both read credits from the same
        // controller.
        playerController = SaveManager.PlayerController();
        // Update when player credits updated
        EventManager.Subscribe("player.update.credit", this, UpdateText);
    }

    // Use this for initialization
    void Start()
    {
        UpdateText(playerController.GetCredits());
    }

    void UpdateText(SubscriptionAbstract sender)
    {
        UpdateText(playerController.GetCredits());
    }

    void UpdateText(float amount)
    {
        // Formats with the current culture's group separator and no decimals, e.g. 1234.6 shows as
        // 1,235 in en-US.
        creditText.text = amount.ToString("n0");
    }
}
