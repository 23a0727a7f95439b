/*
 * Lets an editor build a game offer. A layout dropdown picks which of three templates and which
 * extra panels (background, discount) are shown. CreateReward gathers the templates' content with
 * the discount, layout and background path into offer.content, and SetAnOffer loads existing
 * content back into the controls. SetAnOffer and OnLayoutChange use the same dropdown indices 1–8
 * for the layouts. Template edits and layout switches are forwarded through OnSomethingChange and
 * reset the discount highlight, which ValidateOffer may set to the invalid colour. OnEnable resets
 * offer.properties and subscribes every listener, and OnDisable removes them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OfferConfigurator : MonoBehaviour
{
    /// <summary>
    /// Raised by OnValueChange, so listeners hear about both template edits and layout switches.
    /// </summary>
    public event OfferConfiguratorTemplate.SomethingChange OnSomethingChange;

    public void OnEnable()
    {
        // Each enable replaces the properties, so earlier settings are dropped; the expiry becomes
        // server time plus ten days.
        offer.properties = new GameOfferProperties();
        offer.properties.expireDate = TimeManager.Instance.GetServerTime().AddDays(10);

        layout.onValueChanged.AddListener(OnLayoutChange);
        discount.onValueChanged.AddListener(OnDiscountChange);
        bgOffer.onValueChanged.AddListener(OnBgValueChange);

        template1.OnSomethingChange += OnValueChange;
        template2.OnSomethingChange += OnValueChange;
        template3.OnSomethingChange += OnValueChange;

        layoutButton.OnClickEvent += OnLayourSelectButtonClicked;
        backgroundButton.OnClickEvent += OnBackgroundSelectButtonClicked;
    }

    public void OnDisable()
    {
        template2.OnSomethingChange -= OnValueChange;
        template3.OnSomethingChange -= OnValueChange;
        layoutButton.OnClickEvent -= OnLayourSelectButtonClicked;
        backgroundButton.OnClickEvent -= OnBackgroundSelectButtonClicked;

        layout.onValueChanged.RemoveListener(OnLayoutChange);
        bgOffer.onValueChanged.RemoveListener(OnBgValueChange);
        discount.onValueChanged.RemoveListener(OnDiscountChange);
        template1.OnSomethingChange -= OnValueChange;
    }

    /// <summary>
    /// Fills offer.content from the current controls and returns it. template2 and template3 are
    /// read even when the layout uses only template1.
    /// </summary>
    public GameOfferContent CreateReward()
    {
        offer.content.offer1 = template1.CreateContent();
        offer.content.offer2 = template2.CreateContent();
        offer.content.offer3 = template3.CreateContent();
        
        offer.content.percentageOfSavings = discountValue;
        offer.content.windowLayout = currentLayout;
        offer.content.backgroundImagePath = bgPath;

        return offer.content;
    }

    /// <summary>
    /// Rules by layout: three-template layouts need all three templates valid, CUSTOMIZABLE needs
    /// only template1, and the highlighted and unlock layouts also need a nonzero discount. Because
    /// &amp;&amp; stops at the first failure, later templates are not checked once one fails.
    /// </summary>
    public bool ValidateOffer()
    {
        if (currentLayout == GameOfferContent.GameOffersWindowLayout.THREEOFFERS
            || currentLayout == GameOfferContent.GameOffersWindowLayout.THREEOFFERSCROLL)
        {
            return template1.ValidateOffer() && template2.ValidateOffer() && template3.ValidateOffer();
        }

        if (currentLayout == GameOfferContent.GameOffersWindowLayout.CUSTOMIZABLE)
        {
            return template1.ValidateOffer();
        }

        bool isValid = true;
        if (currentLayout == GameOfferContent.GameOffersWindowLayout.HIGHLITEDSTATUEBOOSTER
            || currentLayout == GameOfferContent.GameOffersWindowLayout.HIGHLITEDSTATUECONTENT
            || currentLayout == GameOfferContent.GameOffersWindowLayout.UNLOCKCLASS)
        {
            // A discount that failed to parse is also 0 here, because OnDiscountChange leaves
            // discountValue at 0 on a failed parse.
            if (discountValue == 0)
            {
                isValid = false;
                discountBg.color = invalidColor;
            }
            else
            {
                discountBg.color = validColor;
            }
        }

        // template1 is still checked after a discount failure, so both problems are evaluated in
        // one pass.
        if (!template1.ValidateOffer())
        {
            isValid = false;
        }

        return isValid;
    }

    /// <summary>
    /// Restores an existing offer into the controls. Each layout maps to the dropdown index
    /// OnLayoutChange expects, and a layout not listed leaves everything unchanged.
    /// </summary>
    public void SetAnOffer(GameOfferContent _offer)
    {
        switch (_offer.windowLayout)
        {
            case GameOfferContent.GameOffersWindowLayout.THREEOFFERS:
                // When the index differs, setting layout.value raises OnLayoutChange, which hides
                // the panels and initializes the templates empty. The Initialize calls with
                // content must therefore come after this assignment.
                layout.value = 5;

                currentLayout = GameOfferContent.GameOffersWindowLayout.THREEOFFERS;
                
                template1.Initialize(currentLayout, _offer.offer1);
                template2.Initialize(currentLayout, _offer.offer2);
                template3.Initialize(currentLayout, _offer.offer3);
                
                bgGameObject.SetActive(true);
                // Only this layout restores the background choice from the stored path.
                SetBgOptionInDropDown(_offer.backgroundImagePath);
                
                break;
            case GameOfferContent.GameOffersWindowLayout.THREEOFFERSCROLL:
                layout.value = 6;

                currentLayout = GameOfferContent.GameOffersWindowLayout.THREEOFFERSCROLL;

                template1.Initialize(currentLayout, _offer.offer1);
                template2.Initialize(currentLayout, _offer.offer2);
                template3.Initialize(currentLayout, _offer.offer3);

                break;
            case GameOfferContent.GameOffersWindowLayout.UNLOCKCLASS:
                layout.value = 7;

                currentLayout = GameOfferContent.GameOffersWindowLayout.UNLOCKCLASS;
                template1.Initialize(currentLayout, _offer.offer1);

                // Writing the text raises the field's value-changed event, which is how
                // discountValue gets updated through OnDiscountChange.
                discount.text = _offer.percentageOfSavings.ToString();
                discountGameObject.SetActive(true);

                break;
            case GameOfferContent.GameOffersWindowLayout.CUSTOMIZABLE:
                layout.value = 8;

                currentLayout = GameOfferContent.GameOffersWindowLayout.CUSTOMIZABLE;
                template1.Initialize(currentLayout, _offer.offer1);

                discount.text = _offer.percentageOfSavings.ToString();
                // The discount text is restored but its panel stays hidden for this layout.
                discountGameObject.SetActive(false);
                
                break;
            case GameOfferContent.GameOffersWindowLayout.HIGHLITEDSTATUECONTENT:
                currentLayout = GameOfferContent.GameOffersWindowLayout.HIGHLITEDSTATUECONTENT;
                layout.value = 1;
                template1.Initialize(currentLayout, _offer.offer1);

                discount.text = _offer.percentageOfSavings.ToString();
                discountGameObject.SetActive(true);

                break;
            case GameOfferContent.GameOffersWindowLayout.HIGHLITEDSTATUEBOOSTER:
                layout.value = 2;

                currentLayout = GameOfferContent.GameOffersWindowLayout.HIGHLITEDSTATUEBOOSTER;
                template1.Initialize(currentLayout, _offer.offer1);

                discount.text = _offer.percentageOfSavings.ToString();
                discountGameObject.SetActive(true);

                break;
            case GameOfferContent.GameOffersWindowLayout.ITEMSSCROOL:
                layout.value = 3;

                currentLayout = GameOfferContent.GameOffersWindowLayout.ITEMSSCROOL;
                template1.Initialize(currentLayout, _offer.offer1);

                break;
            case GameOfferContent.GameOffersWindowLayout.ITEMSSCROLLWITHBOOSTER:
                layout.value = 4;

                currentLayout = GameOfferContent.GameOffersWindowLayout.ITEMSSCROLLWITHBOOSTER;
                template1.Initialize(currentLayout, _offer.offer1);

                break;
        }
    }

    #region UNITY_CALLS
    private void HideAllOffers()
    {
        template1.gameObject.SetActive(false);
        template2.gameObject.SetActive(false);
        template3.gameObject.SetActive(false);
        bgGameObject.SetActive(false);
        discountGameObject.SetActive(false);
    }

    /// <summary>
    /// Matches on the last path segment only, so "x/y/poster" selects the option whose text is
    /// "poster". A path with no '/' is matched whole. With no match, index 0 is selected.
    /// </summary>
    private void SetBgOptionInDropDown(string _bgPath)
    {
        string[] parts = _bgPath.Split('/');
        string bgText = parts[parts.Length - 1];

        int value = 0;
        List<Dropdown.OptionData> options = bgOffer.options;
        for (int i = 0; i < options.Count; ++i)
        {
            if (options[i].text == bgText)
            {
                value = i;
                break;
            }
        }

        // A changed index raises OnBgValueChange, which rebuilds bgPath from the chosen option.
        bgOffer.value = value;
    }

    private void OnBgValueChange(int _value)
    {
        Dropdown.OptionData bgOffer = this.bgOffer.options[_value];
        // An option with empty text leaves the previous bgPath in place.
        if (string.IsNullOrEmpty(bgOffer.text))
            return;

        bgPath = string.Format("{0}{1}", "gladiators-heroes/EventPosters/", bgOffer.text);
    }

    /// <summary>
    /// Index 0, or any index outside 1–8, hides everything and keeps the previous currentLayout,
    /// but it still notifies listeners.
    /// </summary>
    private void OnLayoutChange(int _value)
    {
        HideAllOffers();

        switch (_value)
        {
            case 1:
                currentLayout = GameOfferContent.GameOffersWindowLayout.HIGHLITEDSTATUECONTENT;
                template1.Initialize(currentLayout);
                discountGameObject.SetActive(true);
                break;
            case 2:
                currentLayout = GameOfferContent.GameOffersWindowLayout.HIGHLITEDSTATUEBOOSTER;
                template1.Initialize(currentLayout);
                discountGameObject.SetActive(true);
                break;
            case 3:
                currentLayout = GameOfferContent.GameOffersWindowLayout.ITEMSSCROOL;
                template1.Initialize(currentLayout);
                bgGameObject.SetActive(false);
                break;
            case 4:
                currentLayout = GameOfferContent.GameOffersWindowLayout.ITEMSSCROLLWITHBOOSTER;
                template1.Initialize(currentLayout);
                break;
            case 5:
                currentLayout = GameOfferContent.GameOffersWindowLayout.THREEOFFERS;
                template1.Initialize(currentLayout);
                template2.Initialize(currentLayout);
                template3.Initialize(currentLayout);

                bgGameObject.SetActive(true);
                break;
            case 6:
                currentLayout = GameOfferContent.GameOffersWindowLayout.THREEOFFERSCROLL;
                template1.Initialize(currentLayout);

                template2.Initialize(currentLayout);
                template3.Initialize(currentLayout);

                bgGameObject.SetActive(true);
                break;
            case 7:
                currentLayout = GameOfferContent.GameOffersWindowLayout.UNLOCKCLASS;
                template1.Initialize(currentLayout);
                discountGameObject.SetActive(true);
                break;
            case 8:
                currentLayout = GameOfferContent.GameOffersWindowLayout.CUSTOMIZABLE;
                template1.Initialize(currentLayout);
                break;
        }

        // Notifies listeners after every switch, including switches made from SetAnOffer.
        OnValueChange();
    }

    private void OnDiscountChange(string _value)
    {
        // A failed parse sets the value to 0, so "" or "abc" gives 0.
        int.TryParse(_value, out discountValue);
    }

    private void OnBackgroundSelectButtonClicked(GameObject _source)
    {
        // Hands the background dropdown to the shared select window so the choice is made there.
        selectWindow.Open(bgOffer);
    }

    private void OnLayourSelectButtonClicked(GameObject _source)
    {
        // Reuses the same select window for the layout dropdown.
        selectWindow.Open(layout);
    }

    private void OnValueChange()
    {
        if (OnSomethingChange != null)
        {
            OnSomethingChange();
        }

        // Any change resets the highlight to the regular colour, which clears an earlier invalid
        // marking until ValidateOffer runs again.
        discountBg.color = regularColor;
    }
    #endregion
}
