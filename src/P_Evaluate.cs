/*
 * Store-rating prompt shown over the lobby. Rating opens the store page and sets the Evaluated
 * flag. Both rating and closing store today's date under EvaluateDate, reopen the lobby's tier-2
 * views and destroy the prompt.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class P_Evaluate : MonoBehaviour {
    P_Lobby lobby;
    public void init(P_Lobby _lobby) {
        lobby = _lobby;
        transform.SetParent(lobby.transform, false);
        transform.SetSiblingIndex(12);
        transform.FindChild("closeButton").GetComponent<Button>().onClick.AddListener(closeView);
        transform.FindChild("Button (2)").GetComponent<Button>().onClick.AddListener(evaluateToStore);
    }
    void evaluateToStore()
    {
        Application.OpenURL("market://details?id=com.example.paradise.hd");
        PlayerPrefs.SetInt("Evaluated", 1);
        closeView();
    }
    void closeView()
    {
        PlayerPrefs.SetString("EvaluateDate", DateTime.Now.ToShortDateString());
        lobby.OpenviewsTier2();
        Destroy(gameObject);
    }
}
