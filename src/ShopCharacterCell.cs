/*
 * Drives one tappable shop cell: a character cell shows its price and lock state and can play an
 * unlock animation, while a cell of another type only forwards taps. On enable it wires the
 * button, loads the price for its ID and lays out the lock visuals. Taps go to the scene's
 * SelectCharacter, and the scene's unlock flow calls UnlockEffect, which enables gestures again
 * when it ends.
 */
using EazyTools.SoundManager;
using System;
using UnityEngine;
using UnityEngine.UI;
using DataManager;

public class ShopCharacterCell : MonoBehaviour {

    [Header("Value")]
    public ShopCharacterType Type = ShopCharacterType.Character;
    public int ID;
    public int Price;

    [Header("UI")]
    public Image holyEffectImg;
    public Image characterImg;
    public Image coinImg;
    public Image lockedImg;
    public Text priceTxt;

    private Button selectedBtn;
    private Vector3 _scale;

    private void Start()
    {
        // The holy effect's resting scale is captured only for character cells, and UnlockEffect
        // returns to it after the 1.2× overshoot.
        if (Type == ShopCharacterType.Character)
        {
            _scale = holyEffectImg.transform.localScale;
        }
    }

    void OnEnable()
    {
        selectedBtn = GetComponent<Button>();
        selectedBtn.onClick.AddListener(OnSelected);

        // The price is read before Setup so the label shows the current cost.
        Price = Constants.GetCharacterCost(ID);

        Setup();
    }

    public void Setup()
    {
        if (Type == ShopCharacterType.Character)
        {
            priceTxt.text = Price.ToString();

            // Locked cells show the coin, price and lock icons and dim the character to 68% alpha;
            // unlocked cells hide them and shift the holy effect 22.3 units down, the same offset
            // UnlockEffect animates to.
            if (!DataCharacter.isUnlocked(ID))
            {
                coinImg.gameObject.SetActive(true);
                priceTxt.gameObject.SetActive(true);
                lockedImg.gameObject.SetActive(true);
                characterImg.color = new Color(1, 1, 1, 0.68f);
            }
            else
            {
                var position = holyEffectImg.transform.localPosition;
                holyEffectImg.transform.localPosition = new Vector3(position.x, position.y - 22.3f, position.z);

                coinImg.gameObject.SetActive(false);
                priceTxt.gameObject.SetActive(false);
                lockedImg.gameObject.SetActive(false);
                characterImg.color = new Color(1, 1, 1, 1);
            }
        }
    }

    // Character is unlocking, play animation
    public void UnlockEffect()
    {
        LeanTween.alpha(holyEffectImg.rectTransform, 1f, 0.5f);
        // After a 0.4 s delay the effect overshoots to 1.2× with easeOutBack, then settles back
        // while sliding 22.3 units down; only when that slide ends are the images made opaque and
        // gestures enabled.
        LeanTween.scale(holyEffectImg.gameObject, _scale * 1.2f, 0.3f).setEase(LeanTweenType.easeOutBack).setOnComplete(() =>
        {
            LeanTween.scale(holyEffectImg.gameObject, _scale, 0.3f);
            LeanTween.moveLocalY(holyEffectImg.gameObject, holyEffectImg.transform.localPosition.y - 22.3f, 0.3f).setOnComplete(() =>
            {
                holyEffectImg.color = new Color(1, 1, 1, 1f);
                characterImg.color = new Color(1, 1, 1, 1);

                Gestures.Enable();
            });

            var scene = ShopCharacterScene.Instance;
            // The scene's selection marker is lowered by the same 22.3 units over the same 0.3 s.
            LeanTween.moveLocalY(scene.goPolygonSelected, scene.goPolygonSelected.transform.localPosition.y - 22.3f, 0.3f);

            LeanTween.scale(lockedImg.rectTransform, lockedImg.transform.localScale * 1.3f, 0.3f);
            // The lock grows 1.3× while fading out from 0.15 s in, then is deactivated.
            LeanTween.alpha(lockedImg.rectTransform, 0f, 0.15f).setOnComplete(() =>
            {
                lockedImg.gameObject.SetActive(false);
            }).delay = 0.15f;

            // The coin and price slide 70 units right over 0.5 s, fade out from 0.2 s in, and are
            // deactivated when the slide ends.
            LeanTween.moveLocalX(coinImg.gameObject, coinImg.transform.localPosition.x + 70, 0.5f).setOnComplete(() =>
            {
                coinImg.gameObject.SetActive(false);
            });
            LeanTween.alpha(coinImg.rectTransform, 0, 0.3f).delay = 0.2f;

            LeanTween.moveLocalX(priceTxt.gameObject, priceTxt.transform.localPosition.x + 70, 0.5f).setOnComplete(() =>
            {
                priceTxt.gameObject.SetActive(false);
            });
            LeanTween.alphaText(priceTxt.rectTransform, 0, 0.3f).delay = 0.2f;

        }).delay = 0.4f;
    }

    private void OnSelected()
    {
        SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Icon_Clicked);

        // Tapping the cell that is already selected only plays the sound.
        if (ShopCharacterScene.Instance.CharacterSelected != ID)
        {
            ShopCharacterScene.Instance.SelectCharacter(this, ID);
        }
    }
}
