/*
 * Fields of the window that presents a fighter, split into nested state classes for its phases:
 * first part, statue opening, name and skill selection, show-off, add-or-retire and idle. Each
 * state holds myOwner, a back-reference to this window, through which it reaches the shared
 * labels, slots and flags. The window keeps the shown fighter (fighterData, cityFighter,
 * fighterAsyncId) and a separate pair of fields suffixed ForSnapshot. The *Configured booleans
 * mark which of class, name, power, stars and stats have been set up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GladiatorPresentationWindow
{
    public NativeShare NativeShare;
    public GameObject[] passiveSkillsSlots;
    public GameObject[] activeSkillsSlots;
    public GameObject[] stars;
    public Behaviour thumbnailImageShadowEffect;
    public CanvasGroup statsCanvasGroup;
    public GameObject skillsParent;
    public CanvasGroup skillsCanvasGroup;
    public GameObject rightContent;
    public Transform[] m_objectsToFrontCanvas;
    /// <summary>
    /// Static, so one value is shared by all windows; the first-part state declares its own static
    /// of the same name.
    /// </summary>
    public static string FIGHTER_THUMBNAIL_CONFIG_ID;
    public static StatType[] MAIN_STATS;
    public GladiatorPresentationWindow.GladiatorPresentationWindowAddOrRetireState addOrRetireState;
    public CanvasGroup canvasGroup;
    public CityFighter cityFighter;
    /// <summary>
    /// cityFighterForSnapshot and fighterAsyncIdForSnapshot form a second pair, held apart from
    /// cityFighter and fighterAsyncId.
    /// </summary>
    public CityFighter cityFighterForSnapshot;
    public bool classConfigured;
    public Image classIcon;
    public Text classNameLabel;
    public string fighterAsyncId;
    public string fighterAsyncIdForSnapshot;
    public FighterData fighterData;
    public Text fighterNameLabel;
    public bool fighterSold;
    public StatDetail[] fighterStatsDetails;
    public Thumbnail fighterThumbnail;
    public GladiatorPresentationWindow.GladiatorPresentationWindowFirstPartState firstPartState;
    public bool m_openAgainButtonDisabled;
    public bool nameConfigured;
    /// <summary>
    /// Typed as the idle state despite its name; that state's currentProgress holds a
    /// PresentationProgress value.
    /// </summary>
    public GladiatorPresentationWindow.GladiatorPresentationWindowIdleState nextStateSelector;
    public GameObject openStatueParent;
    public GladiatorPresentationWindow.GladiatorPresentationWindowOpenStatueState openStatueState;
    public bool powerConfigured;
    public Text powerLabel;
    public GameObject powerParent;
    public Text rankAndLevelLabel;
    public GladiatorPresentationWindow.GladiatorPresentationWindowSelectNameState selectNameState;
    public GladiatorPresentationWindow.GladiatorPresentationWindowSelectSkillState selectSkillState;
    public GameObject showFighterParent;
    public GladiatorPresentationWindow.GladiatorPresentationWindowShowOffState showOffState;
    public SkillsRevealController skillsRevealController;
    public bool snapshotTaked;
    public bool starsConfigured;
    /// <summary>
    /// A single StatDetail, the same type as each entry of fighterStatsDetails.
    /// </summary>
    public StatDetail statTemplate;
    public bool statsConfigured;
    public StatueSO statue;

    public partial class GladiatorPresentationWindowAddOrRetireState
    {
        /// <summary>
        /// reopenButton is a GFFBuyHardButton; the other three buttons are RebornButtons.
        /// </summary>
        public RebornButton evolutionButton;
        public RebornButton hireFighterButton;
        public GladiatorPresentationWindow myOwner;
        public GFFBuyHardButton reopenButton;
        public RebornButton retireFighterButton;
    }

    public partial class GladiatorPresentationWindowFirstPartState
    {
        public AudioClip[] starAppearSounds;
        public static string ALPHA_CUT_SHADER_PARAM_NAME;
        /// <summary>
        /// Hides the window's static of the same name: inside this class the bare name reads this
        /// field, and the outer one must be written
        /// GladiatorPresentationWindow.FIGHTER_THUMBNAIL_CONFIG_ID.
        /// </summary>
        public static string FIGHTER_THUMBNAIL_CONFIG_ID;
        /// <summary>
        /// Each blood material has an original* counterpart of the same type:
        /// originalBottomBloodMaterial and originalTopBloodMaterial.
        /// </summary>
        public Material bottomBloodMaterial;
        public Image bottomBloodSplash;
        public AudioClip enterJingle;
        public float extraTimeToExit;
        public bool fighterAnimationEnded;
        public AudioClip flashAudio;
        public ParticleSystem flashParticles;
        public Transform flashParticlesAnchor;
        public ParticleSystem instantiatedSplashParticles;
        public bool menuAnimationEnded;
        public AudioClip menuAppear1;
        public AudioClip menuAppear2;
        public GladiatorPresentationWindow myOwner;
        public Material originalBottomBloodMaterial;
        public Material originalTopBloodMaterial;
        public Image renderTextureImage;
        /// <summary>
        /// A DOTween Sequence handle, through which the running tween can be killed or completed
        /// from any method of this state.
        /// </summary>
        public DG.Tweening.Sequence sequence;
        public AudioClip skiilAppearsSound;
        public GameObject starAppearParticles;
        public Transform starsAnimationAnchor;
        public CanvasGroup starsGroupParent;
        /// <summary>
        /// A Coroutine handle, the value StopCoroutine takes; openStatueAnimationCoroutine and the
        /// second part's animationCoroutine are the same kind.
        /// </summary>
        public Coroutine startAnimationCoroutine;
        public float timeCounterToExit;
        public Material topBloodMaterial;
        public Image topBloodSplash;
    }

    public partial class GladiatorPresentationWindowIdleState
    {
        public static string FINISH_PARAM_NAME;
        /// <summary>
        /// PresentationProgress is a type nested inside this idle state class.
        /// </summary>
        public GladiatorPresentationWindow.GladiatorPresentationWindowIdleState.PresentationProgress currentProgress;
        public GladiatorPresentationWindow myOwner;
    }

    public partial class GladiatorPresentationWindowOpenStatueState
    {
        public Image darkBackground;
        public float delayBeforeExit;
        public ParticleSystem instantiatedOpenParticles;
        public GameObject instantiatedStatue;
        public GladiatorPresentationWindow myOwner;
        public Color objectRendererCameraOriginalBackgroundColor;
        public Coroutine openStatueAnimationCoroutine;
        public ParticleSystem openStatueParticles;
        public float openStatueRotationLength;
        public AudioClip openStatueSound;
        public Image renderTextureImage;
        public float statueShakeBreakAnimationLength;
    }

    public partial class GladiatorPresentationWindowSecondPartState
    {
        /// <summary>
        /// This state carries only a coroutine handle and its owner.
        /// </summary>
        public Coroutine animationCoroutine;
        public GladiatorPresentationWindow myOwner;
    }

    public partial class GladiatorPresentationWindowSelectNameState
    {
        /// <summary>
        /// Static, so one key is shared by all select-name states.
        /// </summary>
        public static string NAME_FIGHTER_TTILE_KEY;
        public GladiatorPresentationWindow myOwner;
    }

    public partial class GladiatorPresentationWindowSelectSkillState
    {
        public bool active;
        public GladiatorPresentationWindow myOwner;
        public AudioClip skillSelectedSound;
    }

    public partial class GladiatorPresentationWindowShowOffState
    {
        /// <summary>
        /// shareButton sits beside the window's NativeShare field.
        /// </summary>
        public RebornButton exitButton;
        public GladiatorPresentationWindow myOwner;
        public RebornButton shareButton;
    }
}
