/*
 * Runs the character shop: it keeps the grid's cells in a list, shows a preview of the selected
 * character and handles unlocking with coins. Cells are stored in grid order and looked up by id +
 * 1, so the cell with id -1 sits at index 0. SelectCharacter rebuilds the preview and the unlock
 * or not-enough-coins prompt. OnUnlock spends coins, records the unlock and hands off to the
 * cell's UnlockEffect while gestures are disabled.
 */
using EazyTools.SoundManager;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DataManager;

public class ShopCharacterScene : SingletonMono<ShopCharacterScene> {

    [Header("Prefab")]
    public GameObject[] preCharacter;

    [Header("Value")]
    public float[] fCharacterScale;

    [Header("GameObject")]
    public GameObject goPolygonSelected;
    public GameObject goGridView;
    public GameObject goCharacter;

    public GameObject goUnlockBtn;
    public GameObject goNotEnoughCoin;
    public GameObject goRandom;

    [Header("UI")]
    public int CharacterSelected = -1;

    private List<ShopCharacterCell> _listCell;

	// Use this for initialization
	void Awake () {
        // Clears any preview left in the scene before Start builds the preview of the saved
        // selection.
        Supports.DeleteChildren(goCharacter.transform);
    }

    private void Start()
    {
        _listCell = new List<ShopCharacterCell>();

        foreach (Transform child in goGridView.transform)
        {
            _listCell.Add(child.GetComponent<ShopCharacterCell>());
        }

        CharacterSelected = GameValue.CharacterSelected;

        // Restores the saved selection, where -1 maps to list index 0.
        SelectCharacter(_listCell[CharacterSelected + 1], CharacterSelected);

        SingletonMono<Sounds>.Instance.Initalize();
        SingletonMono<AdManager>.Instance.Init();
    }

    public void Resetting()
    {
        // Re-runs Setup on every cell so lock icons and prices reflect the current unlock data.
        foreach (Transform child in goGridView.transform)
        {
            child.GetComponent<ShopCharacterCell>().Setup();
        }
    }

    public void SelectCharacter(ShopCharacterCell cell, int id)
    {
        CharacterSelected = id;

        // The marker is reparented into the chosen cell and placed on its character image.
        goPolygonSelected.transform.SetParent(cell.transform);
        goPolygonSelected.transform.position = cell.characterImg.transform.position;

        // Change polygon's sibling index
        if (id != -1) {
            // It is placed just before the coin image, or before the price text for id -1, in
            // sibling order, so it draws behind those elements.
            goPolygonSelected.transform.SetSiblingIndex(cell.coinImg.transform.GetSiblingIndex() - 1);
        }
        else { 
            goPolygonSelected.transform.SetSiblingIndex(cell.priceTxt.transform.GetSiblingIndex() - 1);
        }

        if (cell.Type == ShopCharacterType.Character)
        {
            if(id != -1)
            {
                // Destroy character
                Supports.DeleteChildren(goCharacter.transform);

                goCharacter.SetActive(true);
                goRandom.SetActive(false);

                // The preview is a live character prefab stripped down: physics on child 1 and the
                // trail are destroyed, the animator and move effect are enabled, and child 0 is
                // removed.
                var clone = Instantiate(preCharacter[id]);
                clone.transform.SetParent(goCharacter.transform);
                clone.transform.localPosition = Vector3.one;

                // Scale character size
                clone.transform.localScale = Vector3.one * fCharacterScale[id];

                // Set character ID
                clone.GetComponent<Character>().ID = id;

                // Remove components
                var visualShadow = clone.transform.GetChild(1);
                Destroy(visualShadow.GetComponent<CircleCollider2D>());
                Destroy(visualShadow.GetComponent<Rigidbody2D>());
                Destroy(visualShadow.GetComponent<CharacterPhysics>());
                Destroy(clone.GetComponent<Character>().trail.gameObject);

                var script = clone.GetComponent<Character>();
                script.EnableAnimator();
                script.EnableMoveFx(true);

                Destroy(clone.transform.GetChild(0).gameObject);


                // A locked character is raised to y -474.9 instead of -520.5, and the unlock
                // button appears only when coins cover the price, e.g. 300 coins against a price
                // of 250.
                if (!DataCharacter.isUnlocked(id))
                {
                    goCharacter.transform.localPosition = new Vector3(0, -474.9f, 0);

                    if(GameValue.Coin >= cell.Price)
                    {
                        goUnlockBtn.SetActive(true);
                        goNotEnoughCoin.SetActive(false);

                        goUnlockBtn.GetComponentInChildren<Text>().text = cell.Price.ToString();
                        goUnlockBtn.GetComponent<Button>().interactable = true;
                    }
                    else
                    {
                        goNotEnoughCoin.SetActive(true);
                        goUnlockBtn.SetActive(false);

                        goNotEnoughCoin.GetComponent<Text>().text = "You Have not enough <color=#f7e49d>" + cell.Price + "</color>";
                    }
                }
                else
                {
                    goCharacter.transform.localPosition = new Vector3(0, -520.5f, 0);

                    goUnlockBtn.SetActive(false);
                    goNotEnoughCoin.SetActive(false);

                    // Only unlocked characters are saved as the selection, so browsing a locked
                    // one leaves the saved choice unchanged.
                    GameValue.CharacterSelected = CharacterSelected;
                }
            }
        }
        else
        {
            // Select random actor
            goCharacter.SetActive(false);
            goUnlockBtn.SetActive(false);
            goNotEnoughCoin.SetActive(false);
            goRandom.SetActive(true);

            // Both the scene state and the saved value become -1.
            CharacterSelected = -1;
            GameValue.CharacterSelected = -1;
        }
    }

    public void OnBack()
    {
        SoundManager.PlayUISound(SingletonMono<Sounds>.Instance.Button_Clicked);
        SceneManager.LoadScene("Home");
    }

    // Unlock button
    public void OnUnlock()
    {
        Debug.Log("OnUnlock: Character Selected --> " + CharacterSelected);

        // Example: with id 2 selected the cell is _listCell[3], and 500 coins with a price of 300
        // leave 200.
        if (CharacterSelected != -1)
        {
            var index = CharacterSelected + 1;

            if(GameValue.Coin >= _listCell[index].Price)
            {
                GameValue.Coin -= _listCell[index].Price;
                goCharacter.transform.localPosition = new Vector3(0, -520.5f, 0);

                goUnlockBtn.SetActive(false);
                goNotEnoughCoin.SetActive(false);

                GameValue.CharacterSelected = CharacterSelected;

                // Disable click other character
                Gestures.Disable();
                // Gestures stay disabled until the cell's UnlockEffect finishes its slide and
                // enables them again.
                _listCell[index].UnlockEffect();

                // The unlock is recorded at once, while the animation still runs, and then
                // SyncManager.Set is called.
                DataCharacter.SetUnlock(CharacterSelected, true);
                GameValue.CharacterSelected = CharacterSelected;
                SyncManager.Set();
            }
            else
            {
                Debug.LogError("ShopCharacterScene - OnUnlock: User doesn't have enough money");
            }
        }
    }
}
