using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine.UI;
using System.Runtime.CompilerServices;

public partial class UIClanOverview : MonoBehaviour, IRefreshContent
{
    #region Attributes
    #region Unity Editor Fields
    [Header("Clan Overview Unity Editor Fields")]
    [SerializeField]
    private List<UnityEngine.UI.Text> clanName;

    [SerializeField]
    private Text clanFame;

    [SerializeField]
    private Text clanRanking;

    [SerializeField]
    private Image permissionImage;

    [SerializeField]
    private Text clanPower;

    [SerializeField]
    private Text clanMembers;

    [SerializeField]
    private Text language;

    [SerializeField]
    private Text description;

    [SerializeField]
    private UIClanBanner clanBanner;

    [SerializeField]
    private GameObject rowTemplate;

    [SerializeField]
    private Text minFameText;

    [SerializeField]
    private Button editButton;

    [SerializeField]
    private InputField idInputField;
    #endregion

    #region Unity Editor Fields - Collapsable Block
    [Header("Clan Overview - Collapsable Block")]

    [SerializeField]
    private LayoutElement layoutElement;

    [SerializeField]
    private GameObject expandedBlock;

    [SerializeField]
    private Image highlight;

    [SerializeField]
    private RebornButton rowButton;

    [SerializeField]
    private RectTransform descRect;

    [SerializeField]
    private RectTransform descRect2;
    #endregion

    #region Unity Editor Fields - Join Button
    [Header("Join Button")]

    [SerializeField]
    private Button joinButton;

    [SerializeField]
    private Text joinText;
    #endregion
    #endregion

    #region Unity Behaviour Methods
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        if (!isSetup)
            Setup();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnEnable()
    {
        if (isSetup && useCurrentClan)
            RefreshContent(Clan.Current);

        if (rowButton != null)
            rowButton.OnClickEvent += RowButton_OnClickEvent;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnDisable()
    {
        if (rowButton != null)
            rowButton.OnClickEvent -= RowButton_OnClickEvent;
     
    }
    #endregion

    #region IRefreshContent Implementation
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RefreshContent(System.Object payload)
    {
        if (!isSetup)
            Setup();

        Clan data = (Clan)payload;

         if (data != null)
         {
            clanData = data;

            foreach (var text in clanName)
            {
                text.text = data.teamName;
                text.ArabicFix();
            }

            if (clanBanner != null) 
            {
                clanBanner.RefreshContent(data.bannerBase64, Clan.CalculateLevel(data.xp));
            }

            if (clanFame != null)
            {
                if (data.leaderboardRank != 0)
                    clanFame.text = data.totalFame.ToString();
                else if (Clan.Current != null)
                    clanFame.text = Clan.Current.totalFame.ToString();
            }

            if (clanPower != null)
                clanPower.text = data.totalPower.ToString();

            if (clanMembers != null && data.members != null)
                clanMembers.text = string.Format("{0} / {1}", data.members.Count, 50);

            if (rowTemplate != null && data.members != null && data.members.Count > 0)
                SetupRows(data.members);

            if (permissionImage != null)
                permissionImage.enabled = !data.isOpen;

            if(description != null)
            {
                description.text = data.description;
                description.ArabicFix();
            }

            if(language != null)
            {
                language.text = data.language;
                language.ArabicFix();
            }

            if (minFameText != null)
            {
                if (data.minFame > 0)
                    minFameText.text = string.Format("Min. {0}", data.minFame);
                minFameText.gameObject.SetActive(data.minFame > 0);
            }

            if (editButton != null)
                editButton.gameObject.SetActive(isClanMaster);

            if (idInputField != null)
                idInputField.text = string.Format("#{0}", data.teamId);

            if (clanRanking != null)
            {
                if (data.leaderboardRank != 0)
                {
                    clanRanking.text = string.Format("{0}", data.leaderboardRank);
                }
                else if (Clan.Current != null)
                {
                    GFFOnlineManager.Instance.GetClanLeaderboard(Clan.Current.teamId, 1, delegate (List<Clan> clans, int ranking, bool success) {

                        if (this == null)
                            return;

                        if (success)
                            clanRanking.text = ranking.ToString();

                    });
                }
            }

            if (joinButton != null && joinText != null && minFameText != null)
            {
                joinText.text = "Join";
                joinText.ArabicFix();
                joinButton.interactable = true;

                joinText.color = new Color(joinText.color.r, joinText.color.g, joinText.color.b, 1.0f);
                minFameText.color = Color.white;

                if (data.minFame > 0)
                {
                    if (data.minFame > GameFSM.userSaveGame.GetUserInfo().GetFame())
                    {
                        joinButton.interactable = false;
                        joinText.color = new Color(joinText.color.r, joinText.color.g, joinText.color.b, 0.25f);
                        minFameText.color = Color.red;
                    }
                }

                if (joinButton.interactable && data.joinRequestPending)
                {
                    joinButton.interactable = false;
                    joinText.text = "Pending...";
                    joinText.ArabicFix();
                    joinText.color = new Color(joinText.color.r, joinText.color.g, joinText.color.b, 0.5f);
                }
            }
        }
    }
    #endregion

    #region Public Methods
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetHighlighted(bool state)
    {
        if (highlight != null)
            highlight.enabled = state;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DisableVisitClan(bool _disableVisitClan)
    {
        disableClanVisit = _disableVisitClan;
    }
    #endregion

    #region Private Methods
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Setup()
    {
        if(rows.Count == 0 && rowTemplate != null)
            rows.Add(rowTemplate);

        isSetup = true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetupRows(List<ClanMember> members)
    {
        UIClanMember[] rows = rowTemplate.GetComponentsInChildren<UIClanMember>(true);
        int templateSize = rows.Length;

        if (templateSize == 0)
            return;

        int count = Mathf.CeilToInt(members.Count * 1.0f / templateSize);

        for (int i = rowCount; i < count; ++i)
        {
            GameObject row = GameObject.Instantiate(rowTemplate, rowTemplate.transform.parent);
            row.transform.SetSiblingIndex(i);
            this.rows.Add(row);
        }

        if (count > rowCount)
            rowCount = count;

        for (int i = 0; i < this.rows.Count; ++i)
            this.rows[i].SetActive(i < count);

        int rowIndex = 0;
        int memberIndex = 0;

        rows = this.rows[rowIndex].GetComponentsInChildren<UIClanMember>(true);
        isClanMaster = false;
        for (int i = 0; i < members.Count; ++i)
        {
            rows[memberIndex].RefreshContent(members[i]);

            if (rows[memberIndex].IsPlayer && rows[memberIndex].IsClanMaster)
                isClanMaster = true;

            ++memberIndex;
            if (memberIndex >= templateSize && i < members.Count - 1)
            {
                memberIndex = 0;
                ++rowIndex;
                rows = this.rows[rowIndex].GetComponentsInChildren<UIClanMember>(true);
            }
        }
    }
    #endregion

    #region Editor Only
#if UNITY_EDITOR
    private void OnValidate()
    {
        if (itemSize != null)
        {
            itemSize.width = 460;
            itemSize.height = showJoinButton ? 224 : 182;
        }
        else
        {
            if (rowTemplate != null)
                rowTemplate.SetActive(true);
        }

        if (joinButton != null)
            joinButton.gameObject.SetActive(showJoinButton);
    }
#endif
    #endregion

    #region Events
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnRefreshButton()
    {
        UIClan.GetMyClanAndRefresh();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void OnToggleExpanded(bool state)
    {
        if (expandedBlock == null || layoutElement == null)
            return;

        expandedBlock.SetActive(state);

        float expectedHeight = 90;

        // Dynamically set the height of the description content (there should be a better way of calculating this without querying the text)
        if (description != null)
        {
            var textGen = new TextGenerator();
            var rect = description.GetComponent<RectTransform>().rect;
            var height = textGen.GetPreferredHeight(description.text, description.GetGenerationSettings(new Vector2(rect.width, float.MaxValue)));
            expectedHeight = height;

            if (expectedHeight < 135) {
                expectedHeight = 135;
            }

            if (expectedHeight > 225) {
                expectedHeight = 225;
            }

            RectTransform blockRect = expandedBlock.GetComponent<RectTransform>();
            descRect.sizeDelta = new Vector2(descRect.sizeDelta.x, height);
            descRect2.sizeDelta = new Vector2(descRect2.sizeDelta.x, expectedHeight);
            blockRect.sizeDelta = new Vector2(blockRect.sizeDelta.x, expectedHeight + 15);
        }

        layoutElement.preferredHeight = (!state ? 128 : 128 + expectedHeight);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnJoinButton()
    {
        if (clanData != null)
        {
            joinButton.interactable = false;
            joinText.color = new Color(joinText.color.r, joinText.color.g, joinText.color.b, 0.15f);

            GFFOnlineManager.Instance.JoinClan(clanData.teamId, delegate (bool success, string errors) {
                
                clanData.joinRequestPending = (success && !clanData.isOpen);
                
                if (success)
                    UIClan.GetMyClanAndRefresh();

                RefreshContent(clanData);
            });
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnShareButton()
    {
        if (clanData != null)
        {
            string clanId = string.Format("#{0}", clanData.teamId);
            string shareTitle = "Gladiator Heroes";
            string shareMessage = string.Format("{0}\n{1}", RebornLocalization.Get("JOIN_MY_CLAN"), clanId);
            string shareSubject = string.Empty;
            string shareUrl = string.Empty;

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                var nativeShare = GameObject.FindObjectOfType<NativeShare>();
                if (nativeShare != null)
                    nativeShare.Share(shareMessage, shareUrl, shareSubject, shareTitle);
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RowButton_OnClickEvent(GameObject _source)
    {
        if (disableClanVisit) return;

        bool myClan = Clan.HasClan && (Clan.Current.teamId == clanData.teamId);

        if (myClan) return;

        CityHud.Instance.clanWindow.Open();
        CityHud.Instance.clanWindow.MyClanStateAsVisitorSimple(clanData);
    }
    #endregion
}
