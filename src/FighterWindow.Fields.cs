using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class FighterWindow
{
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
        public FighterWindow parent;
    }

    public partial class FighterEvolutionState
    {
        public GameObject evolutionView;
    }

    public partial class FighterViewState
    {
        public CityFighter fighter;
        public GameObject fighterView;
    }

    public partial class MoreInfoViewState
    {
        public GameObject moreInfoView;
    }

    public partial class PromoteViewState
    {
        public bool isPromotion;
        public GameObject promoteView;
    }
}
