/*
 * Drives a card test scene with two objects looked up by name on each call: the card panel and the
 * deck panel. On start it loads a fixed hand into the card panel and sets up deck views for
 * indices 3, 0 and 9. The button handlers then replay fixed calls on those same objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardsScene : MonoBehaviour {

    // Use this for initialization
    public void Start () {
        this.TestCard();
        MaubinhDeck _maubinhDeck = GameObject.Find("PanelMbDeck").GetComponent<MaubinhDeck>();
        // Hooks the deck's own test method into its avatar-position delegate before any view is
        // set up.
        _maubinhDeck.GetAvatarScreenPos = _maubinhDeck.TestGetAvtPos;
        _maubinhDeck.InitCardView(3);
        _maubinhDeck.InitCardView(0);
        _maubinhDeck.InitCardView(9);
    }
    
    public void ButtonConnect() {
        MaubinhDeck _maubinhDeck = GameObject.Find("PanelMbDeck").GetComponent<MaubinhDeck>();
        // Shows the same five values with second argument 1 for each index set up in Start;
        // ButtonSend repeats this with 2.
        _maubinhDeck.ShowCard(new List<int>(){1,2,3,4,5}, 1, 3);
        _maubinhDeck.ShowCard(new List<int>(){1,2,3,4,5}, 1, 0);
        _maubinhDeck.ShowCard(new List<int>(){1,2,3,4,5}, 1, 9);
    }
    public void ButtonSend() {
        MaubinhDeck _maubinhDeck = GameObject.Find("PanelMbDeck").GetComponent<MaubinhDeck>();
        _maubinhDeck.ShowCard(new List<int>(){1,2,3,4,5}, 2, 3);
        _maubinhDeck.ShowCard(new List<int>(){1,2,3,4,5}, 2, 0);
        _maubinhDeck.ShowCard(new List<int>(){1,2,3,4,5}, 2, 9);
    }

    public void TestCard() {
        CardMaubinh6h _Card = GameObject.Find("PanelCardMb").GetComponent<CardMaubinh6h>();
        // Passes thirteen fixed values with the flag set to true.
        _Card.InitCard(new List<int>(){1,2,4,5,7,45,47,9,22,25,35,32,44},true);
    }

    public void ButtonClick() {
        CardMaubinh6h _Card = GameObject.Find("PanelCardMb").GetComponent<CardMaubinh6h>();
        _Card.ToggleArrange();
    }
    public virtual void OnConnectSuccess()
    {
    }
}
