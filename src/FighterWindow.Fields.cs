/*
 * Holds FighterWindow's controls and one nested state object for each of its views: evolution,
 * fighter, item, more info and promote. The nested state classes each hold the view, fighter or
 * owning window they work with, so the window's behaviour is split across these state objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class FighterWindow
{
    public Button customizationButton;
    /// <summary>
    /// Static, so one value is shared by every FighterWindow; with no initializer it is null until
    /// something assigns it.
    /// </summary>
    public static string FIGHTER_THUMBNAIL_CONFIG_ID;
    public RebornButton backBtn;
    public FighterWindow.FighterEvolutionState evolutionState;
    public string fighterAsyncId;
    public FighterWindow.FighterViewState fighterView;
    public FighterWindow.ItemViewState itemView;
    public FighterWindow.MoreInfoViewState moreInfoView;
    public bool popUpWindow;
    public FighterWindow.PromoteViewState promoteView;
    public Text titleTxt;

    public partial class FighterDetailState
    {
        /// <summary>
        /// Back-reference from a nested state to its window; a nested C# class has no implicit
        /// access to an outer instance, so the state reaches the window's fields through this.
        /// </summary>
        public FighterWindow parent;
    }

    public partial class FighterEvolutionState
    {
        public FighterEvolutionView evolutionView;
    }

    public partial class FighterViewState
    {
        public CityFighter fighter;
        public FighterDetailView fighterView;
    }

    public partial class MoreInfoViewState
    {
        public MoreInfoView moreInfoView;
    }

    public partial class PromoteViewState
    {
        /// <summary>
        /// Marks whether the promote view is being used for a promotion.
        /// </summary>
        public bool isPromotion;
        public FighterPromoteView promoteView;
    }
}
