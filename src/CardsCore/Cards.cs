/*
 * Provides the card machinery: card size and random layout settings, up to MAX_ANIMS independent
 * card animations, the mobile deck lists, element-file discovery for card generation, model and
 * texture loading, and card drawing. The constructor allocates every texture slot, then ResetVars
 * sets each section's defaults and Init prepares rendering and decks. An animation is built in the
 * slot chosen by SetAnimationSetupNumber: a setup method fills an Anim with one AnimCard per card,
 * and AnimSetFinalSettings switches it on. Each frame AnimTick must run before groups are drawn,
 * because it moves real group cards as they land, and AnimRender draws the cards still in flight
 * afterwards.
 */
namespace CardsCore {
using System;
using System.Reflection;
using Engine;
using Math = System.Math;
using Microsoft.Xna.Framework;

[Obfuscation(ApplyToMembers = false)]
public partial class Cards {
#region Vars
    /// <summary>
    /// Owner of graphics, frame delta and texture creation; set once by the constructor, which
    /// asserts it is non-null.
    /// </summary>
    internal Program _program;
    internal bool _use_3dModels;
    internal bool _acesHigh;
    /// <summary>
    /// Card width, height and depth in world units. Depth is the per-card step used by
    /// GetTopCardHeight, and half of X and Y sizes every texture quad in SetupCardTexture.
    /// </summary>
    internal Vector3 _cardSize;
    /// <summary>
    /// Half of _cardSize on each axis; SetCardModelDimensionsForGame recomputes it whenever
    /// _cardSize changes, so the two must always be set together.
    /// </summary>
    internal Vector3 _cardSize_2;
    /// <summary>
    /// Only X and Y are read here, to scale the deck side model in RenderGroupStackSide; Z there
    /// comes from the group's stack height instead.
    /// </summary>
    internal Vector3 _cardScale;
    /// <summary>
    /// Passed to every card texture load together with _alphaType; both start off and
    /// SetFileTypesToTgas turns them on. PrepareToRender enables blending only when this is set and
    /// models are not used.
    /// </summary>
    internal bool _useAlpha;
    internal Texture.AlphaType _alphaType;
    internal bool _useShadows;
    internal CARD_GROUP_CB _afterCardGroupSetupCb;
    internal CARD_ADJUSTMENT_CB _cardAdjustmentCb;
    /// <summary>
    /// Null until SetViewportStructToUseForCursor is called; Get3dPointUnderCursor hands it to the
    /// graphics code by reference either way.
    /// </summary>
    internal Microsoft.Xna.Framework.Graphics.Viewport? _mouseViewport;
    /// <summary>
    /// Each end-of-table value is meaningful only while its flag is set; clearing the flag leaves
    /// the last value in place.
    /// </summary>
    internal bool _endTableYSet;
    internal float _endTableY;
    internal bool _endTableXSet;
    internal float _endTableX;
    /// <summary>
    /// Random gap settings: a flag is true only while its maximum lies strictly between 0 and 1,
    /// and the maximum is 0 whenever the flag is false.
    /// </summary>
    internal bool _cardsHaveYgapMult;
    internal bool _cardsHaveXgapMult;
    internal float _cardsYgapMax;
    internal float _cardsXgapMax;
    /// <summary>
    /// Random angle settings are stored in radians, converted in SetCardAlignRandomAngleMultsDeg;
    /// each flag is true only for a positive input.
    /// </summary>
    internal bool _cardsHaveHorzAngMult;
    internal float _cardsHorzAngMult;
    internal bool _cardsHaveVertAngMult;
    internal float _cardsVertAngMult;
    internal bool _cardsHaveSpreadAngMult;
    internal float _cardsSpreadAngMult;

    //anim
    internal float _animOverallSpeed;
    /// <summary>
    /// Read on every animation tick as the global speed factor. It is either a holder made here
    /// from _animOverallSpeed or one the caller registered, so a caller can change the speed live
    /// through its own holder.
    /// </summary>
    internal FloatHolder _animOverallSpeedVar;
    internal ANIM_SOUND_CB _animPlaySoundCb;
    internal ANIM_SOUND_ARGS_CB _animPlaySoundArgsCb;
    /// <summary>
    /// Slot that every setup method, sound setter and parameterless callback setter works on; kept
    /// within 0..MAX_ANIMS-1 by SetAnimationSetupNumber.
    /// </summary>
    internal int _animSetupNum;
    /// <summary>
    /// Rate at which the timed one-by-one mode launches cards, in cards per unit of overall speed
    /// per second; AnimResetVars sets 3.
    /// </summary>
    internal float _animMoveOneByOneTimeSpeedMult;
    internal bool _animRotateVertSetting;
    /// <summary>
    /// Extra arc height added to the vertical movement of a flying card; see
    /// AnimTickGetCardRenderPosAndRots.
    /// </summary>
    internal float _animExtraAnimHeight;
    /// <summary>
    /// One-shot callback: AnimSetFinalSettings calls it once and then clears it, so it affects only
    /// the next animation set up.
    /// </summary>
    internal ANIM_PRE_FINAL_SETUP_CB caPreFinalSetupCb;
    internal ANIM_ANY_STARTED_OR_ENDED_CB _animAnyStartedOrEndedCb;

    //decks
    internal bool _useFourColours;
    /// <summary>
    /// Filter used by DecksGetMobileDecks to decide which table decks are listed and whether each
    /// is available; null lists every deck as available.
    /// </summary>
    internal INCLUDE_MOBILE_DECK_CB cdIncludeMobileDeckCb;

    //generate
    internal bool mcgInit;
    internal bool mcgCardSizeOk;
    internal bool mcgCardGenPathOk;
    internal int mcgCardW;
    internal int mcgCardH;
    /// <summary>
    /// Resolution reduction for generated card files: 0 keeps full size, 1 halves it and 2 quarters
    /// it, as checked by GenerateDoCardsNeedGenerating.
    /// </summary>
    internal sbyte mcgReduceToHalfRes;
    internal int mcgBlurLevel;
    /// <summary>
    /// When set, GenerateDoCardsNeedGenerating reports true without checking any files.
    /// </summary>
    internal bool mcgCardsNeedGeneratingFlag;
    internal sbyte mcgGenDoneWithFourColours;
    internal bool mcgGenRanksAndSuitsTex;
    internal int mcgRanksAndSuitsTexSize;
    internal Texture mcgRanksAndSuitTex;
    internal ColourRGBA mcgLastRanksAndSuitsCol;
    internal string mcgBackElemName;
    internal string mcgSideElemName;
    /// <summary>
    /// Directory for generated card files, built by GenerateSetGeneratedCardsPath from a base path
    /// and a name; null until that call.
    /// </summary>
    internal string mcgCardGenPath;
    internal bool mcgUsePathWhenLoadingCards;
    internal int[] mcgSuitSx=new int[4];
    internal int[] mcgSuitSy=new int[4];
    internal int[] mcgRankSx=new int[14];
    internal int[] mcgRankSy=new int[14];
    /// <summary>
    /// Generation options; the bool argument only selects the constructor that fills in the
    /// defaults.
    /// </summary>
    internal GenSettings mcgSettings=new GenSettings(true);
    internal Tga[] mcgSuitDatas=new Tga[4];
    internal Tga[] mcgRankDatas=new Tga[4];
    /// <summary>
    /// One entry per CG_EP_ index. The entries stay null until GenerateInit creates them, so the
    /// element path setters and file checks need GenerateInit first.
    /// </summary>
    internal McgElemPart[] mcgElemParts=new McgElemPart[CG_NUM_ELEM_PARTS];

    //models
    internal float _cardModelW;
    internal float _cardModelH;
    internal float _cardModelD;
    /// <summary>
    /// Scale multiplier applied to the model dimensions when LoadModel loads a model.
    /// </summary>
    internal float _cardModelMult;
    /// <summary>
    /// Texture file extension for card textures: ".bmp" after ModelsResetVars, ".tga" after
    /// SetFileTypesToTgas.
    /// </summary>
    internal string _extStr;
    internal XFile _deckSideModel;
    /// <summary>
    /// One texture per face number from GetNumberFromSuitAndRank (suit*14+rank), so slots whose
    /// rank part is 0 are never drawn.
    /// </summary>
    internal Texture[] _cardFaceTextures;
    internal Texture[] _letterTextures;
    /// <summary>
    /// When true, DrawCardFace draws the single sheet _cardsAllTex with the coordinates in
    /// _cardFaceTcs instead of a per-card texture.
    /// </summary>
    internal bool _cardOneTexForAll;
    public Texture _cardsAllTex;
    /// <summary>
    /// Texture rectangle of each face inside the shared sheet, indexed like _cardFaceTextures and
    /// filled by LoadCardFacesFromTexture.
    /// </summary>
    public TexCoords[] _cardFaceTcs;
    public Texture _cardBackTexture;
    public Texture _cardShadowTexture;
    public Texture _cardSpacesTexture;

    //render
    internal float _shadowsXOffset;
    internal float _shadowsYOffset;
    internal float _shadowsAlpha;
    /// <summary>
    /// Byte form of _shadowsAlpha, 255 times the float, kept in step by SetShadowOffsetAndAlpha.
    /// </summary>
    internal byte _shadowAlphaUc;
    /// <summary>
    /// Override for face drawing: 1 shows every card's face, -1 shows every back, 0 uses each
    /// card's own face-up flag.
    /// </summary>
    internal sbyte _renderAllFaceUpDown;
    /// <summary>
    /// A half-turn about X, built once when rendering settings are reset.
    /// </summary>
    internal Matrix crTurnCardMatrix;
    internal RENDER_SELECTED_CARD_EXTRA_CB _renderSelectedCardExtraCb;
    /// <summary>
    /// Makes the deck side warning in DrawStackedGroupSide appear at most once per Cards object.
    /// </summary>
    private bool _showedDrawStackedGroupSideWarning;

    //full version
    private bool _freeDecksAndCardsBacksOnly;
    private GET_FULL_VERSION_CB _getFullVersionCb;

    public readonly FourCharId EXTRA_DECKS_FEATURE_ID=new FourCharId("cEDK");
    public readonly FourCharId CUSTOM_DECKS_FEATURE_ID=new FourCharId("cCDK");
    public readonly FourCharId EXTRA_BACKS_FEATURE_ID=new FourCharId("cEBK");

    /// <summary>
    /// Number of independent animation slots; every method that takes a slot number rejects values
    /// outside 0..MAX_ANIMS-1.
    /// </summary>
    public const int MAX_ANIMS=4;
#endregion //Vars

    /// <summary>
    /// Allocates every texture, texture-coordinate and animation slot before ResetVars and Init
    /// run, because those and later load, destroy and draw calls index these arrays directly.
    /// </summary>
    public Cards(Program program) {
        Log.Assert(program != null, "No program");
        _program=program;

        // Each slot gets an empty texture up front, so later Destroy, Load and IsOk calls never
        // meet a null entry.
        _cardFaceTextures=new Texture[NUM_CARD_FACE_TEX_MODS];
        for(int i=0; i<_cardFaceTextures.Length; i++) {
            _cardFaceTextures[i]=new Texture(_program, null, false);
        }

        _letterTextures=new Texture[NUM_LETTER_TEX_MODS];
        for(int i=0; i<_letterTextures.Length; i++) {
            _letterTextures[i]=new Texture(_program, null, false);
        }

        mcgRanksAndSuitTex=new Texture(_program, null, false);
        _cardsAllTex=new Texture(_program, null, false);
        _cardFaceTcs=new TexCoords[NUM_CARD_FACE_TEX_MODS];
        for(int i=0; i<_cardFaceTcs.Length; i++) {
            _cardFaceTcs[i]=new TexCoords();
        }

        _cardBackTexture=new Texture(_program, null, false);
        _cardShadowTexture=new Texture(_program, null, false);
        _cardSpacesTexture=new Texture(_program, null, false);

        //the anims don't have their constructor called automatically
        for(int i=0; i<MAX_ANIMS; i++) {
            // Anim(0) has no cards and On false, the idle state that every setup method checks
            // before building an animation.
            _anims[i]=new Anim(0);
        }

        //create deck side
        _deckSideModel=new XFile(_program);

        //reset all to defaults
        ResetVars();

        //initialise
        Init();
    }

    /// <summary>
    /// Restores all settings to defaults: the general fields here, then each section's own reset.
    /// Loaded textures and models are not released; ReleaseAll does that.
    /// </summary>
    public void ResetVars() {
        _use_3dModels=false;
        _acesHigh=false;
        _cardSize=new Vector3(1);
        // Must stay half of _cardSize, which is 1 on every axis here.
        _cardSize_2=new Vector3(0.5f, 0.5f, 0.5f);
        _cardScale=new Vector3(1, 1, 1);
        _useAlpha=false;
        _alphaType=Texture.AlphaType.AllOff;
        _useShadows=false;
        _afterCardGroupSetupCb=null;
        _cardAdjustmentCb=null;
        _mouseViewport=null;
        _endTableYSet=false;
        _endTableY=0;
        _endTableXSet=false;
        _endTableX=0;
        _cardsHaveYgapMult=false;
        _cardsHaveXgapMult=false;
        _cardsYgapMax=0;
        _cardsXgapMax=0;
        _cardsHaveHorzAngMult=false;
        _cardsHaveVertAngMult=false;
        _cardsHaveSpreadAngMult=false;
        _cardsHorzAngMult=0;
        _cardsVertAngMult=0;
        _cardsSpreadAngMult=0;

        // Each section resets only its own fields; the animation reset also idles every slot
        // without calling any end or cancel callbacks.
        AnimResetVars();
        DecksResetVars();
        GenerateResetVars();
        ModelsResetVars();
        RenderResetVars();
    }

    ~Cards() {}

    /// <summary>
    /// Second stage of construction: prepares rendering and clears the deck counts, then sets faces
    /// to be drawn by each card's own flag.
    /// </summary>
    public void Init() {
        RenderInit();
        DecksInit();
        RenderAllCardsNormal();
    }

    public void AcesAreHigh() {
        _acesHigh=true;
    }

    public void AcesAreLow() {
        _acesHigh=false;
    }

    public void UseShadows(bool useShadows) {
        _useShadows=useShadows;
    }

    /// <summary>
    /// Only positive arguments replace the current values, so passing 0 keeps a dimension. For
    /// example (2, 0, 0.1, ...) changes width to 2 and depth to 0.1 but keeps the height, and the
    /// half sizes follow.
    /// </summary>
    public void SetCardModelDimensionsForGame(float cardW, float cardH, float cardD, float scaleX, float scaleY, float scaleZ) {
        if(cardW>0)
            _cardSize.X=cardW;
        if(cardH>0)
            _cardSize.Y=cardH;
        if(cardD>0)
            _cardSize.Z=cardD;
        if(scaleX>0)
            _cardScale.X=scaleX;
        if(scaleY>0)
            _cardScale.Y=scaleY;
        if(scaleZ>0)
            _cardScale.Z=scaleZ;

        // Half sizes are rebuilt from the final size, and every loaded texture quad is then
        // resized to the new card size.
        _cardSize_2.X=_cardSize.X/2;
        _cardSize_2.Y=_cardSize.Y/2;
        _cardSize_2.Z=_cardSize.Z/2;
        UpdateAllCardTextures();
    }

    /// <summary>
    /// A value outside the open range (0,1) turns that direction off and stores 0; for example 0.3
    /// is kept, while 1 or -0.2 switch the gap off.
    /// </summary>
    public void SetCardAlignRandomGapMults(float xgapMult, float ygapMult) { //only used when between 0 and 1
        if(xgapMult>0&&xgapMult<1) {
            _cardsXgapMax=xgapMult;
            _cardsHaveXgapMult=true;
        } else {
            _cardsXgapMax=0;
            _cardsHaveXgapMult=false;
        }
        if(ygapMult>0&&ygapMult<1) {
            _cardsYgapMax=ygapMult;
            _cardsHaveYgapMult=true;
        } else {
            _cardsYgapMax=0;
            _cardsHaveYgapMult=false;
        }
    }

    /// <summary>
    /// Degrees become radians by multiplying by pi/180, so 10 degrees is stored as about 0.1745;
    /// zero or negative switches that angle off.
    /// </summary>
    public void SetCardAlignRandomAngleMultsDeg(float horzAngMult, float vertAngMult, float spreadAngMult) {
        if(horzAngMult>0) {
            _cardsHorzAngMult=horzAngMult*0.017453292f; //degrees to radians
            _cardsHaveHorzAngMult=true;
        } else {
            _cardsHorzAngMult=0;
            _cardsHaveHorzAngMult=false;
        }
        if(vertAngMult>0) {
            _cardsVertAngMult=vertAngMult*0.017453292f;
            _cardsHaveVertAngMult=true;
        } else {
            _cardsVertAngMult=0;
            _cardsHaveVertAngMult=false;
        }
        if(spreadAngMult>0) {
            _cardsSpreadAngMult=spreadAngMult*0.017453292f;
            _cardsHaveSpreadAngMult=true;
        } else {
            _cardsSpreadAngMult=0;
            _cardsHaveSpreadAngMult=false;
        }
    }

    public void SetAfterCardGroupSetupCB(CARD_GROUP_CB cb) {
        _afterCardGroupSetupCb=cb;
    }

    public void UpdateSetCardAdjustmentsCallback(CARD_ADJUSTMENT_CB cb) {
        _cardAdjustmentCb=cb;
    }

    /// <summary>
    /// Clearing the flag does not overwrite the stored end value.
    /// </summary>
    public void SetEndOfTableY(bool set, float endY) {
        _endTableYSet=set;
        if(set)
            _endTableY=endY;
    }

    public void SetEndOfTableX(bool set, float endX) {
        _endTableXSet=set;
        if(set)
            _endTableX=endX;
    }

    /// <summary>
    /// Height of the top card of a stack: startZ plus one card depth per card above the first. With
    /// depth 0.01 and 5 cards, the result is startZ + 0.04; fewer than two cards give startZ.
    /// </summary>
    public float GetTopCardHeight(float startZ, int numCards) {
        if(numCards<2)
            return startZ;
        return startZ+(numCards-1)*_cardSize.Z;
    }

    public void SetViewportStructToUseForCursor(Microsoft.Xna.Framework.Graphics.Viewport vp) {
        _mouseViewport=vp;
    }

    /// <summary>
    /// vOut is preset to (0,0,height) on every path, so callers get a defined point even when the
    /// result is false.
    /// </summary>
    public bool Get3dPointUnderCursor(in Vector2 pos, float height, out Vector3 vOut) {
        if(_program._graphics==null) {
            vOut=new Vector3(0, 0, height);
            return false;
        }
        vOut=new Vector3(0, 0, height);
        if(!_program._graphics.GetScreenPointInViewportStruct(in _mouseViewport, in pos, height, ref vOut)) {
            return false;
        }
        return true;
    }

    public float GetCardWidth() {
        return _cardSize.X;
    }

    public float GetCardHeight() {
        return _cardSize.Y;
    }

    /// <summary>
    /// Copies the source card into dest through CopyFromOtherCard; logs and returns false when
    /// either card is null.
    /// </summary>
    public static bool CopyCard(Card dest, in Card source, bool copyPosAlso = true, bool copyZrotAndAlignMults = true) {
        if(dest==null||source==null) {
            Log.ErrorBadParameters(null);
            return false;
        }
        dest.CopyFromOtherCard(in source, false, copyPosAlso, copyZrotAndAlignMults);
        return true;
    }

    public static bool SwapCards(Card c1, Card c2, bool swapPosAlso = false) {
        if(c1==null||c2==null) {
            Log.ErrorBadParameters(null);
            return false;
        }
        // Both cards are captured into new Card objects before c1 is overwritten, because c2 then
        // needs c1's earlier data.
        Card tmp1=new Card(c1, false);
        Card tmp2=new Card(c2, false);
        c1.CopyFromOtherCard(in c2, false, true, true);
        c2.CopyFromOtherCard(in tmp1, false, true, true);
        // Without swapPosAlso, each card gets back the placement it had before the swap, so only
        // the card identities change places.
        if(!swapPosAlso) { //put the positions back
            SetCardPosToAnotherCardPos(c1, in tmp1);
            SetCardPosToAnotherCardPos(c2, in tmp2);
        }
        return true;
    }

    /// <summary>
    /// Stores suit and rank as sbyte, so Unset values become -1.
    /// </summary>
    public static bool SetCardTiny(Card.Tiny ct, Suit suit, Rank rank, sbyte deckNum) {
        ct.Suit=(sbyte)suit;
        ct.Rank=(sbyte)rank;
        ct.DeckNum=deckNum;
        return true;
    }

    /// <summary>
    /// A null source yields suit -1, rank -1 and deck 0, the same empty marker SetCardTinyEmpty
    /// writes.
    /// </summary>
    public static Card.Tiny SetCardTinyFromCard(Card src) {
        if(src==null) {
            Log.Error("Invalid parameters.");
            return new Card.Tiny() { Suit=-1, Rank=-1, DeckNum=0 };
        }
        return new Card.Tiny() { Suit=(sbyte)src._suit, Rank=(sbyte)src._rank, DeckNum=src._deckNum };
    }

    /// <summary>
    /// Copies only placement data (positions, rotations and gap multipliers) and rebuilds the
    /// matrix; suit, rank and face state are left alone.
    /// </summary>
    public static bool SetCardPosToAnotherCardPos(Card toCard, in Card fromCard) {
        if(toCard==null||fromCard==null) {
            Log.ErrorBadParameters(null);
            return false;
        }
        toCard._origPos=fromCard._origPos;
        toCard._fixedPos=fromCard._fixedPos;
        toCard._origRot=fromCard._origRot;
        toCard._rot=fromCard._rot;
        toCard._xGapMult=fromCard._xGapMult;
        toCard._yGapMult=fromCard._yGapMult;
        toCard.UpdateMatrix();
        return true;
    }

    /// <summary>
    /// Compares rank and suit only, so two equal cards from different decks count as the same.
    /// </summary>
    public static bool AreCardsTheSame(Card c1, Card c2) {
        if(c1._rank!=c2._rank)
            return false;
        if(c1._suit!=c2._suit)
            return false;
        return true;
    }

    public static void SetCardTinyEmpty(Card.Tiny tc) {
        tc.Suit=-1;
        tc.Rank=-1;
        tc.DeckNum=0;
    }

    /// <summary>
    /// Switches the deck and back lists to free items only and keeps the callback used to offer the
    /// rest.
    /// </summary>
    public void IncludeFreeDecksAndCardBacksOnly(GET_FULL_VERSION_CB cb) {
        _getFullVersionCb=cb;
        _freeDecksAndCardsBacksOnly=true;
    }

    public bool OnlyFreeDecksAndCardBacksIncluded() {
        return _freeDecksAndCardsBacksOnly;
    }

    /// <summary>
    /// Passes the feature id to the registered callback; logs when none was registered.
    /// </summary>
    public void CallGetFullVersionCB(uint startFeatureId) {
        if(_getFullVersionCb==null) {
            Log.ErrorDoesNotExist(null);
            return;
        }
        _getFullVersionCb(startFeatureId);
    }

    public Program GetProgram() {
        return _program;
    }
    public Vector3 GetCardSize() {
        return _cardSize;
    }

    public void SetIncludeMobileDeckCB(INCLUDE_MOBILE_DECK_CB cb) {
        cdIncludeMobileDeckCb=cb;
    }

    //assumes deck num is ok
    public ref MobileDeckInfo CardsDecksGetMobileDeckInfo(int deckNum) {
        // Branches on the device type; the uint cast turns a negative deckNum into a huge value,
        // so one comparison rejects both ends. Every error path returns a reference to the shared
        // empty entry.
        if(Platform.IsPhone()) {
            if((uint)deckNum>=(uint)NumPhoneDecks) {
                Log.Error("Invalid deck num "+deckNum.ToString());
                return ref emptyMobileDeckInfo;
            }
            return ref PhoneDecks[deckNum];
        } else if(Platform.IsTablet()) {
            if((uint)deckNum>=(uint)NumTabletDecks) {
                Log.Error("Invalid deck num "+deckNum.ToString());
                return ref emptyMobileDeckInfo;
            }
            return ref TabletDecks[deckNum];
        }
        Log.Error("Not a mobile device");
        return ref emptyMobileDeckInfo;
    }


#region Divider
    //anim
    public Anim[] _anims=new Anim[MAX_ANIMS];
    /// <summary>
    /// Per-slot callback invoked by both AnimEnd and AnimCancel, after the slot has been reset.
    /// </summary>
    internal ANIM_CB[] _animEndOrCancelCb=new ANIM_CB[MAX_ANIMS];

    //------decks------
    //PhoneDecks[] are the decks for android
    public readonly MobileDeckInfo[] _phoneDecksInfos=new MobileDeckInfo[] {
        //normal set
        new MobileDeckInfo("Belgian", DeckSet.Normal),   //belgian1
        new MobileDeckInfo("Cassandre", DeckSet.Normal),
        new MobileDeckInfo("Dondorf", DeckSet.Normal),
        new MobileDeckInfo("English", DeckSet.Normal),

        //extra set 1
        new MobileDeckInfo("Ukrainian", DeckSet.Extra1),
        new MobileDeckInfo("FrenchSea", DeckSet.Extra1),

        //extra set 2
        new MobileDeckInfo("Animals", DeckSet.Extra2),
        new MobileDeckInfo("Belgian2", DeckSet.Extra2),        //belgian2
        new MobileDeckInfo("CassandreDark", DeckSet.Extra2),
        new MobileDeckInfo("Cats", DeckSet.Extra2),
        new MobileDeckInfo("English2", DeckSet.Extra2),        //english4
        new MobileDeckInfo("English3", DeckSet.Extra2),        //english 5
        new MobileDeckInfo("EnglishDark", DeckSet.Extra2),
        new MobileDeckInfo("EnglishDark2", DeckSet.Extra2),
        new MobileDeckInfo("Polish", DeckSet.Extra2),
        new MobileDeckInfo("Shakespeare", DeckSet.Extra2),
        new MobileDeckInfo("Shakespeare2", DeckSet.Extra2),
    };


    /// <summary>
    /// Source tables for DecksGetMobileDecks, which walks each one up to CD_TOTAL_NUM_PHONE_DECKS
    /// or CD_TOTAL_NUM_TABLET_DECKS, so the phone table must hold 17 entries and this one 14. Short
    /// names also form the language key "Decks_Deck"+ShortName.
    /// </summary>
    public readonly MobileDeckInfo[] _tabletDecksInfos=new MobileDeckInfo[] {
        //normal set
        new MobileDeckInfo("Belgian", DeckSet.Normal),    //galaxydeck2
        new MobileDeckInfo("Cassandre", DeckSet.Normal),
        new MobileDeckInfo("Dondorf", DeckSet.Normal),      //dondorf_big_pips2
        new MobileDeckInfo("Large", DeckSet.Normal),        //english3

        //extra set 1
        new MobileDeckInfo("Ukrainian", DeckSet.Extra1),
        new MobileDeckInfo("FrenchSea", DeckSet.Extra1),

        //extra set 2
        new MobileDeckInfo("Animals", DeckSet.Extra2),
        new MobileDeckInfo("Cats", DeckSet.Extra2),       //kittyton_deck2_02
        new MobileDeckInfo("English", DeckSet.Extra2),        //english
        new MobileDeckInfo("EnglishDark", DeckSet.Extra2),    //English_Dark
        new MobileDeckInfo("Large2", DeckSet.Extra2),        //english5
        new MobileDeckInfo("Polish", DeckSet.Extra2),     //polish_swap
        new MobileDeckInfo("Shakespeare", DeckSet.Extra2),
        new MobileDeckInfo("Shakespeare2", DeckSet.Extra2),   //Shakespeare_deck
    };

    /// <summary>
    /// Decks actually offered, filled from the front by DecksGetMobileDecks; only the first
    /// NumPhoneDecks or NumTabletDecks entries are valid.
    /// </summary>
    public MobileDeckInfo[] PhoneDecks=new MobileDeckInfo[CD_TOTAL_NUM_PHONE_DECKS];
    public MobileDeckInfo[] TabletDecks=new MobileDeckInfo[CD_TOTAL_NUM_TABLET_DECKS];
    public int NumPhoneDecks;
    public int NumTabletDecks;
    /// <summary>
    /// Default entry returned by reference when a deck lookup fails.
    /// </summary>
    private MobileDeckInfo emptyMobileDeckInfo;
    #endregion //Divider vars for this part


#region Publics
    //----animation--------
    public void AnimResetVars() {
        // Idles every slot and clears all animation callbacks and settings without running any end
        // or cancel callback.
        for(int i=0; i<MAX_ANIMS; i++) {
            _anims[i]=new Anim(0);
        }
        _animOverallSpeed=1.0f;
        // A new holder is made from the default speed, which drops any holder registered earlier.
        _animOverallSpeedVar=new FloatHolder(_animOverallSpeed);
        for(int i=0; i<MAX_ANIMS; i++) {
            _animEndOrCancelCb[i]=null;
        }
        _animPlaySoundCb=null;
        _animPlaySoundArgsCb=null;
        _animSetupNum=0;
        // Defaults: the timed one-by-one mode launches 3 cards per second at speed 1, and cards
        // arc 3 units above their straight path.
        _animMoveOneByOneTimeSpeedMult=3.0f;
        _animRotateVertSetting=false;
        _animExtraAnimHeight=3.0f;

        caPreFinalSetupCb=null;
        _animAnyStartedOrEndedCb=null;
    }

    /// <summary>
    /// Larger values raise the arc: the peak height above the straight path is the vertical travel
    /// plus this value.
    /// </summary>
    public void SetAnimExtraHeight(float extraHeight) { //lets the cards rise and fall between the first and last spot when switching piles
        _animExtraAnimHeight=extraHeight;
    }

    public float AnimGetMoveOneByOneTimeSpeedMult() {
        return _animMoveOneByOneTimeSpeedMult;
    }

    public void AnimSetMoveOneByOneTimeSpeedMult(float timeSpeedMult) {
        _animMoveOneByOneTimeSpeedMult=timeSpeedMult;
    }

    public void SetAnimPlaySoundCallback(ANIM_SOUND_CB cb) {
        _animPlaySoundCb=cb;
    }

    public void SetAnimPlaySoundWithArgsCallback(ANIM_SOUND_ARGS_CB cb) {
        _animPlaySoundArgsCb=cb;
    }

    /// <summary>
    /// Sound numbers are stored plus one so that 0 means none: values of 0 or below play nothing,
    /// and both callbacks receive the number minus one. A stored 3 plays sound 2. Either callback,
    /// both or neither may be set.
    /// </summary>
    public void AnimPlaySound(int soundNum, AnimType animType, AnimCard animCard, bool startAnim) {
        if(soundNum<=0)
            return;
        if(_animPlaySoundCb!=null) {
            _animPlaySoundCb(soundNum-1);
        }

        if(_animPlaySoundArgsCb!=null) {
            _animPlaySoundArgsCb(soundNum-1, animType, animCard, startAnim);
        }
    }

    /// <summary>
    /// Replaces the speed holder as well, so any holder registered with
    /// AnimRegisterOverallSpeedVariable stops being read.
    /// </summary>
    public void AnimSetOverallSpeed(float overallSpeed) { //=1 is normal
        _animOverallSpeed=overallSpeed;
        _animOverallSpeedVar=new FloatHolder(_animOverallSpeed);
    }

    /// <summary>
    /// Ticks read the holder's Value every frame; passing null falls back to a holder made from the
    /// last fixed speed.
    /// </summary>
    public void AnimRegisterOverallSpeedVariable(FloatHolder overallSpeedVar) {
        if(overallSpeedVar!=null) {
            _animOverallSpeedVar=overallSpeedVar;
        } else {
            _animOverallSpeedVar=new FloatHolder(_animOverallSpeed);
        }
    }

    /// <summary>
    /// Selects the slot for later setup calls; an out-of-range number is logged and the previous
    /// slot is kept.
    /// </summary>
    public void SetAnimationSetupNumber(int animNum) {
        if(animNum<0||animNum>=MAX_ANIMS) {
            Log.Error("Bad animation number: "+animNum.ToString());
            return;
        }
        _animSetupNum=animNum;
    }

    /// <summary>
    /// Stores the callback for that slot; null is accepted and clears it.
    /// </summary>
    public void RegisterOnEndOrCancelCB(int animNum, ANIM_CB cb) { //call when each anim ends or is cancelled
        if(animNum<0||animNum>=MAX_ANIMS) {
            Log.Error("Bad animation number "+animNum.ToString());
            return;
        }
        _animEndOrCancelCb[animNum]=cb; //don't check if it is NULL
    }

    public void RegisterOnEndOrCancelCB(ANIM_CB cb) { //call when each anim ends or is cancelled (uses animSetupNum)
        RegisterOnEndOrCancelCB(_animSetupNum, cb);
    }

    public void AnimSetRotateDirectionForAllAnimations(bool rotateVertically) {
        Log.Error("Check horz card textures correct");
        _animRotateVertSetting=rotateVertically;
    }

    public void AnimSetRotateDirectionForCurrentAnimation(bool rotateVertically) {
        Log.Error("Check horz card textures correct");
        if(_anims[_animSetupNum].On==false) {
            Log.Error("Animation not On");
            return;
        }
        _anims[_animSetupNum].RotateVert=rotateVertically;
    }

    //for a regular pile to another regular pile, or adding cards onto a group
    public bool AnimMoveSingleCardFromGroupToGroup(CardGroup fromG, CardGroup toG, bool? toFaceUp, float speed, ANIM_FINISHED_CB FinishedCb, bool updateCardAdjustments = true) {
        // -1 as the card number means the last card of the from group.
        return AnimMoveSingleCardFromGroupToGroup(fromG, toG, -1, toFaceUp, speed, FinishedCb, updateCardAdjustments);
    }

    public bool AnimMoveSingleCardFromGroupToGroup(CardGroup fromG, CardGroup toG, int fromGroupCardNum, bool? toFaceUp, float speed, ANIM_FINISHED_CB FinishedCb, bool updateCardAdjustments) {
        // A single card is a move of one card, one at a time, without timing or group reversal.
        return AnimMoveCardsFromGroupToGroup(1, 1, false, 0, fromG, toG, fromGroupCardNum, toFaceUp, speed, FinishedCb, updateCardAdjustments);
    }

    /// <summary>
    /// Untimed overload that always takes the cards from the end of the from group.
    /// </summary>
    public bool AnimMoveCardsFromGroupToGroup(int NumCards, int numToMoveAtATime, sbyte reverseMoveGroup, CardGroup fromG, CardGroup toG, bool? toFaceUp, float speed, ANIM_FINISHED_CB FinishedCb, bool updateCardAdjustments = true) {
        return AnimMoveCardsFromGroupToGroup(NumCards, numToMoveAtATime, false, reverseMoveGroup, fromG, toG, -1, toFaceUp, speed, FinishedCb, updateCardAdjustments);
    }

    //used anywhere - reverseMoveGroup: 0 off, 1 forward, 2 backward
    public bool AnimMoveCardsFromGroupToGroup(int NumCards, int numToMoveAtATime, bool MoveOneByOneTimed, sbyte reverseMoveGroup, CardGroup fromG, CardGroup toG, int fromCardStartNum, bool? toFaceUp, float speed, ANIM_FINISHED_CB FinishedCb, bool updateCardAdjustments = true) {
        // Builds a move in the setup slot. numToMoveAtATime above 1 without timing moves all cards
        // together and must equal NumCards; MoveOneByOneTimed between different groups launches
        // cards at a fixed rate; otherwise cards fly one after another. Each AnimCard records the
        // from and to slots and cards, then AnimSetFinalSettings turns the slot on.
        int i;

        if(_anims[_animSetupNum].On) {
            Log.Error("Animation already On");
            return false;
        }
        if(NumCards<=0||speed<=0.0f) {
            Log.Error("Invalid num cards or Speed");
            return false;
        }
        if(fromG==null||fromG.GetNumCards()<NumCards) {
            Log.Error("Invalid from cards");
            return false;
        }
        if(toG==null) {
            Log.Error("Invalid \"to\" cards (1)");
            return false;
        }
        // Capacity is checked only between different groups. A to group holding 50 of 52 cards
        // accepts at most 2 more.
        if(fromG!=toG&&(toG.GetNumCards()+NumCards>toG.GetMaxNumCards())) {
            Log.Error("Invalid \"to\" cards (2)");
            return false;
        }
        if(fromCardStartNum>=0&&numToMoveAtATime!=1&&!MoveOneByOneTimed) {
            Log.Error("Can only move a bunch of cards together from the end of a group");
        }

        //create anim
        _anims[_animSetupNum]=new Anim(NumCards);
        // In the one-by-one mode this is how many cards may be in flight at once; the group mode
        // needs it equal to NumCards.
        _anims[_animSetupNum].NumCurCards=numToMoveAtATime;

        //move a bunch of cards at once (requires NumCards and numToMoveAtOnce to be the same)
        if(!MoveOneByOneTimed&&numToMoveAtATime>1) {
            if(numToMoveAtATime!=NumCards) {
                Log.Error("Moving subset of cards not supported");
                return false;
            }
            _anims[_animSetupNum].MoveGroup=true;
            _anims[_animSetupNum].MoveGroupReverse=reverseMoveGroup;
        }
        //move onebyone timed
        else if(MoveOneByOneTimed&&fromG!=toG) {
            _anims[_animSetupNum].MoveOneByOneTimed=true;
            _anims[_animSetupNum].MoveOneByOneTimedDone=false;
        }
        //move usual way one by one
        for(i=0; i<NumCards; i++) {
            int fn, tn; //fromNum, toNum
            AnimCard a=_anims[_animSetupNum].Cards[i];

            // From the end, fn counts down: 10 cards in the from group, moving 3, gives fn 9, 8,
            // 7. From a start index s it counts up: s, s+1, s+2.
            if(fromG!=toG) {
                if(fromCardStartNum<0) { //all cards from end of group
                    fn=fromG.GetNumCards()-1-i;
                } else { //partial from certain card
                    fn=fromCardStartNum+i;
                }

                // Timed forward reverses the pick order: 10 cards moving 3 from the end gives fn
                // 7, 8, 9, so the lowest of the moved cards leaves first.
                if(MoveOneByOneTimed&&reverseMoveGroup==1) { //forward
                    if(fromCardStartNum<0) { //all cards from end of group
                        fn=fromG.GetNumCards()-1-(NumCards-1-i);
                    } else { //partial from certain card
                        fn=fromCardStartNum+(NumCards-1-i);
                    }
                }

                // Cards are appended after the current to cards. With 5 cards already there and 3
                // moving, tn is 5, 6, 7 normally and 7, 6, 5 when backward, which reverses their
                // order on arrival.
                if(reverseMoveGroup==2) { //backward
                    tn=toG.GetNumCards()+(NumCards-1-i);
                } else {
                    tn=toG.GetNumCards()+i; //adding different cards
                }
            } else {
                if(fromCardStartNum<0) { //all cards from end of group
                    fn=fromG.GetNumCards()-1-i;
                } else { //partial from certain card
                    fn=fromCardStartNum+i;
                }
                // Moving within one group puts each card back on a slot counted from the group's
                // end, so the group's size is unchanged.
                tn=fromG.GetNumCards()-1-i; //adding same cards back to same group
            }

            // Rejects any computed slot outside the from group's cards or the to group's capacity
            // before any card is read.
            if(fn<0||fn>=fromG.GetNumCards()||tn<0||tn>=toG.GetMaxNumCards()) {
                Log.ErrorInternalError(null);
                return false;
            }
            Card fc=fromG.GetCard(fn); //FromCard
            // The true argument lets the to group return a slot beyond its current count, the
            // place where an arriving card will land.
            Card tc=toG.GetCard(tn, true); //ToCard
                                  
            a.FromCard=new Card(fc, false);
            a.ToCard=new Card(tc, false);
            // The adjustment callback runs on the group's target slot card before its data is
            // taken into ToCard, and only when that slot exists.
            if(updateCardAdjustments&&tc!=null) {
                tc.CallUpdateAdjustmentsCB();
            }

            a.FromNum=(short)fn;
            a.ToNum=(short)tn;

            // Null keeps the moving card's face state; a value forces face up or down on arrival.
            if(toFaceUp!=null) {
                a.ToCard._faceUp=(bool)toFaceUp;
            } else {
                a.ToCard._faceUp=fc._faceUp;
            }
            a.FromGroup=fromG;
            a.ToGroup=toG;
            a.Speed=speed;
            a.RenderCard=new Card(fc, false);
            a.TraverseState=0; //begin
        }
        _anims[_animSetupNum].Type=AnimType.MoveCardsFromGroupToGroup;

        // Flip direction comes from the from group's setting.
        _anims[_animSetupNum].RotateReverse=fromG._vars.RotateReverse;
        return AnimSetFinalSettings(speed, FinishedCb);
    }

    //used for big pile to small pile
    public bool AnimInsertCardFromGroupIntoGroup(CardGroup fromG, int fromCardNum, CardGroup toG, int toCardPos, bool? toFaceUp, float speed, ANIM_FINISHED_CB FinishedCb) {
        // Inserts one card from another group at toCardPos, shifting later cards up. Slot 0 of the
        // animation holds the inserted card, and slots 1..n hold the to group's current cards,
        // which slide to their shifted places at the same time.
        int i;

        if(_anims[_animSetupNum].On) {
            Log.Error("Animation already On");
            return false;
        }
        if(speed<=0.0f) {
            Log.Error("Invalid Speed");
            return false;
        }
        if(fromG==null||fromG.GetNumCards()<1) {
            Log.Error("Invalid from cards");
            return false;
        }
        if(toG==null) {
            Log.Error("Invalid \"to\" cards (1)");
            return false;
        }
        if(fromG==toG) {
            Log.Error("Groups must be different");
            return false;
        }
        if(fromG!=toG&&(toG.GetNumCards()+1>toG.GetMaxNumCards())) {
            Log.Error("Invalid \"to\" cards (2)");
            return false;
        }

        // A negative card number takes the from group's last card.
        if(fromCardNum<0)
            fromCardNum=fromG.GetNumCards()-1; //move last card to 'to' group
        if(fromCardNum<0||fromCardNum>=fromG.GetNumCards()) {
            Log.Error("Invalid from card num "+fromCardNum.ToString());
            return false;
        }

        // A negative position appends after the last card.
        if(toCardPos<0)  //put new card last
            toCardPos=toG.GetNumCards();

        // Valid positions run from 0 to the current count. A group of 3 accepts 0..3, and 3 also
        // needs a capacity of at least 4.
        if(toCardPos<0||toCardPos>toG.GetNumCards()||toCardPos>=toG.GetMaxNumCards()) {
            Log.Error("Invalid to card pos "+toCardPos.ToString());
            return false;
        }

        //create anim
        _anims[_animSetupNum]=new Anim(toG.GetNumCards()+1); //for each card in TO group + 1
        // Every card in the to group takes part, so the group size plus one cards move together.
        Anim at=_anims[_animSetupNum];

        at.NumCurCards=at.NumCards;
        at.MoveGroup=true;
        at.MoveGroupReverse=0;

        //setup rest - these are the final positions, so they shift up if card goes
        //into pile of cards from further up
        for(i=0; i<toG.GetNumCards(); i++) {
            // Slot i+1 starts from the to group's card i.
            AnimCard a=at.Cards[i+1];

            Card fc=toG.GetCard(i); //FromCard
            a.FromNum=(short)i;
            a.FromCard=new Card(fc, false);
            a.RenderCard=new Card(fc, false);
            a.FromGroup=toG;
        }

        //temporary add card we are placing to the end of the group
        toG.AddCard(fromG.GetCard(fromCardNum), false, false, true);
        // The inserted card was appended for the moment, so aligning n+1 cards yields the
        // positions every card will have once the insert is done.
        toG.RefreshAlignment(toG.GetNumCards(), false, 0.0f, 0.0f, 0.0f, 0.0f, false);
        for(i=0; i<toG.GetNumCards()-1; i++) { //leave last card for moving - don't check card we wanted to place in
            AnimCard a=at.Cards[i+1];

            //we use the aligned positions to determine where to end
            Card tc; //ToCard
            // Cards before the insert point keep their slot and the rest move up one. With 3 cards
            // and toCardPos 1, card 0 keeps slot 0, card 1 goes to slot 2 and card 2 to slot 3.
            if(i<toCardPos) {
                tc=toG.GetCard(i);
                a.ToNum=(short)i;
            } else {
                tc=toG.GetCard(i+1);
                a.ToNum=(short)(i+1); //goes up one
            }

            if(tc!=null) {
                a.ToCard=new Card(tc, false);
                if(toFaceUp!=null) {
                    a.ToCard._faceUp=(bool)toFaceUp;
                } else {
                    a.ToCard._faceUp=toG.GetCard(a.ToNum)._faceUp;
                }
            }
            a.ToGroup=toG;
        }

        // The inserted card's entry: it comes from fromCardNum in the source group and ends at
        // toCardPos in the aligned larger group.
        AnimCard ac=at.Cards[0]; //anim card

        //copy cards in the from/to and render cards
        Card fc2=fromG.GetCard(fromCardNum);
        Card tc2=toG.GetCard(toCardPos);

        ac.FromCard=new Card(fc2, false);
        ac.ToCard=new Card(tc2, false);

        ac.RenderCard=new Card(fc2, false);

        ac.FromNum=(short)fromCardNum;
        ac.ToNum=(short)toCardPos;
        if(toFaceUp!=null) {
            ac.ToCard._faceUp=(bool)toFaceUp;
        } else {
            ac.ToCard._faceUp=fc2._faceUp;
        }
        ac.FromGroup=fromG;
        ac.ToGroup=toG;

        //remove card from end
        toG.RemoveCardFromEnd();
        // The temporary card is removed and the group is realigned to its real size, so the real
        // cards are unchanged until the animation lands them.
        toG.RefreshAlignment(toG.GetNumCards(), false, 0.0f, 0.0f, 0.0f, 0.0f, false);


        //states
        for(i=0; i<at.NumCards; i++) {
            // Every card in an insert shares one speed, so all of them start and land on the same
            // ticks.
            ac=at.Cards[i];
            ac.Speed=speed;
            ac.TraverseState=0; //begin
        }

        at.Type=AnimType.InsertCardFromGroupIntoGroup;

        at.RotateReverse=fromG._vars.RotateReverse;

        return AnimSetFinalSettings(speed, FinishedCb);
    }

    /// <summary>
    /// Setting a callback here makes the next AnimSetFinalSettings call hand it the slot and the
    /// Anim before the usual defaults are applied.
    /// </summary>
    public void AnimSetPreFinalSetupCallback(ANIM_PRE_FINAL_SETUP_CB preFinalSetupCb) {
        //this is called when the final anim settings were not done - it will then setup the final anim settings too. Can be used for setting different anims on separate cards.
        caPreFinalSetupCb=preFinalSetupCb;
    }

    /// <summary>
    /// Common last step of every setup: applies the one-shot pre-final callback, speed and finished
    /// callback, resets the card counter, precomputes timed end positions, builds each card's
    /// group-to-group movement, then switches the slot on.
    /// </summary>
    public bool AnimSetFinalSettings(float speed, ANIM_FINISHED_CB FinishedCb) { //call after other anim settings to specify a default finished callback
        Anim a=_anims[_animSetupNum];
        // Cleared after one use, so it never applies to a later animation.
        if(caPreFinalSetupCb!=null) {
            caPreFinalSetupCb(_animSetupNum, a);
            caPreFinalSetupCb=null;
        }

        if(FinishedCb!=null) {
            a.FinishedCb=FinishedCb;
        }
        // A speed of 0 or below keeps the speed already stored on the Anim, as the between-groups
        // End method relies on by passing -1.
        if(speed>0) { //otherwise uses speeds set for each part as default
            a.Speed=speed;
        }
        a.CurCard=0;
        a.CurCardTrav=0.0f;

        a.RotateVert=_animRotateVertSetting;

        // Timed moves need every end position before any card leaves, so they are computed here
        // once all cards have been added.
        if(a.MoveOneByOneTimed) {
            AnimTickMoveOneByOneTimedGetFinalPositions(_animSetupNum);
        }

        //create render group for the faces
        a.RenderGroup=new CardGroup(this, (string)null);

        // Each card carries its own group movement, so cards that change groups follow the group
        // position and angle from source to target.
        int i;
        for(i=0; i<a.NumCards; i++) {
            AnimCard ac=a.Cards[i];

            //setup overall move
            if(ac.FromGroup!=null&&ac.ToGroup!=null) {
                // With both groups known the card moves between their positions; with only a from
                // group it stays in that group's frame; with neither the frame stays at the
                // origin.
                ac.GroupMoveStart=ac.FromGroup._vars.Pos;
                ac.GroupMoveEnd=ac.ToGroup._vars.Pos;
                ac.GroupAngleStart=ac.FromGroup._vars.Angle;
                ac.GroupAngleEnd=ac.ToGroup._vars.Angle;
            } else if(ac.FromGroup!=null) {
                ac.GroupMoveStart=ac.FromGroup._vars.Pos;
                ac.GroupMoveEnd=ac.FromGroup._vars.Pos;
                ac.GroupAngleStart=ac.FromGroup._vars.Angle;
                ac.GroupAngleEnd=ac.FromGroup._vars.Angle;
            } else {
                ac.GroupMoveStart=Vector3.Zero;
                ac.GroupMoveEnd=Vector3.Zero;
                ac.GroupAngleStart=0.0f;
                ac.GroupAngleEnd=0.0f;
            }
            ac.GroupMoveLen.X=ac.GroupMoveEnd.X-ac.GroupMoveStart.X;
            ac.GroupMoveLen.Y=ac.GroupMoveEnd.Y-ac.GroupMoveStart.Y;
            ac.GroupMoveLen.Z=ac.GroupMoveEnd.Z-ac.GroupMoveStart.Z;
            ac.GroupAngleLen=ac.GroupAngleEnd-ac.GroupAngleStart;
            // The angle change is kept within plus or minus pi so the group turns the short way. A
            // start of 0.1 and end of 6.0 gives a change of 5.9, so the end becomes about -0.283
            // and the change about -0.383.
            if(ac.GroupAngleLen>MathHelper.Pi) {
                ac.GroupAngleEnd-=MathHelper.TwoPi;
                ac.GroupAngleLen=ac.GroupAngleEnd-ac.GroupAngleStart;
            }       
            if(ac.GroupAngleLen<-MathHelper.Pi) {
                ac.GroupAngleEnd+=MathHelper.TwoPi;
                ac.GroupAngleLen=ac.GroupAngleEnd-ac.GroupAngleStart;
            }

            //don't set angle instead of rotZ because we have a custom angle for the group move
            ac.TraverseState=0; //begin
            ac.TraverseAmount=0.0f;

            // Cards in flight draw both faces, so a card flipping over shows its back and front
            // correctly.
            ac.RenderCard._renderBothSides=true;
        }

        // The slot is switched on only after all data is ready; the started-or-ended callback then
        // gets started true and ended false.
        a.On=true; //turn animations on
        if(_animAnyStartedOrEndedCb!=null) {
            _animAnyStartedOrEndedCb(_animSetupNum, true, false);
        }
        return true;
    }

    public void AnimSetAnyAnimStartedOrEndedCallback(ANIM_ANY_STARTED_OR_ENDED_CB cb) { //this is in case you need to update a button state or whatever
        _animAnyStartedOrEndedCb=cb;
    }

    //allows multi cards/groups to be added so you can move cards from group to group manually yourself
    public bool AnimMoveCardsBetweenGroupsBegin(int NumCards, int numToMoveAtATime, float speed, ANIM_FINISHED_CB FinishedCb = null) {
        // First of three calls for a hand-built move: Begin sizes the animation, AddCard is called
        // once per card, and End checks the count and starts it.
        if(_anims[_animSetupNum].On) {
            Log.Error("Animation already On");
            return false;
        }
        if(NumCards<=0) {
            Log.Error("Invalid num cards: "+NumCards.ToString());
            return false;
        }
        if(speed<=0.0f) {
            Log.Error("Invalid Speed: "+speed.ToString());
            return false;
        }

        //create anim
        _anims[_animSetupNum]=new Anim(NumCards);
        // Above 1 means all cards travel together, which needs it equal to NumCards.
        _anims[_animSetupNum].NumCurCards=numToMoveAtATime;

        //move a bunch of cards at once (requires NumCards and numToMoveAtOnce to be the same) or all at once
        if(numToMoveAtATime>1) {
            if(numToMoveAtATime!=NumCards) {
                Log.Error("Moving subset of cards not supported");
                return false;
            }
            _anims[_animSetupNum].MoveGroup=true;
        }

        _anims[_animSetupNum].Type=AnimType.MoveCardsFromGroupToGroup;
        _anims[_animSetupNum].Speed=speed;

        _anims[_animSetupNum].FinishedCb=FinishedCb;
        return true;
    }

    /// <summary>
    /// Fills the next card entry from a from slot and a to slot; toNum may be -1 for no target
    /// slot, in which case an empty card is used as the target.
    /// </summary>
    public bool AnimMoveCardsBetweenGroupsAddCard(CardGroup fromG, int fromNum, CardGroup toG, int toNum, bool? toFaceUp, bool updateToCardAdjustments = true) {
        if(_anims[_animSetupNum].On||_anims[_animSetupNum].Type!=AnimType.MoveCardsFromGroupToGroup) {
            Log.Error("Not prepared");
            return false;
        }
        if(fromG==null||fromNum<0||fromNum>=fromG.GetNumCards()) {
            Log.Error("Invalid from card");
            return false;
        }
        // -1 is the only negative accepted; higher values must lie within the to group's capacity.
        if(toG==null||toNum<-1||toNum>=toG.GetMaxNumCards()) {
            Log.Error("Invalid \"to\" card");
            return false;
        }
        // CurCard serves as the fill counter here, so adding more cards than Begin declared is
        // rejected.
        if(_anims[_animSetupNum].CurCard<0||_anims[_animSetupNum].CurCard>=_anims[_animSetupNum].NumCards) {
            Log.Error("Too many cards being added ("+_anims[_animSetupNum].CurCard.ToString()+")");
            return false;
        }
        if(fromG==toG) {
            Log.Error("Same groups not supported.");
            return false;
        }

        // CurCard indexes the next free entry while cards are added; AnimSetFinalSettings resets
        // it to 0 when End starts the animation.
        AnimCard ac=_anims[_animSetupNum].Cards[_anims[_animSetupNum].CurCard];

        Card fc=fromG.GetCard(fromNum); //FromCard
        Card tc=null; //ToCard
        if(toNum>=0) {
            tc=toG.GetCard(toNum, true); //doesn't have to exist
        }

        ac.FromCard=new Card(fc, false);
        if(tc!=null) {
            ac.ToCard=new Card(tc, false);
        } else {
            // With no target slot the target is an empty card, and the tick code then ends the
            // flight at the origin.
            ac.ToCard=new Card();       //empty
        }
        if(updateToCardAdjustments) {
            ac.ToCard.CallUpdateAdjustmentsCB();
        }

        ac.FromNum=(short)fromNum;
        ac.ToNum=(short)toNum;

        if(toFaceUp!=null) {
            ac.ToCard._faceUp=(bool)toFaceUp;
        } else {
            ac.ToCard._faceUp=fc._faceUp;
        }
        ac.FromGroup=fromG;
        ac.ToGroup=toG;
        ac.Speed=_anims[_animSetupNum].Speed;
        ac.RenderCard=new Card(fc, false);
        ac.TraverseState=0; //begin

        //next card!
        _anims[_animSetupNum].CurCard++;
        return true;
    }

    /// <summary>
    /// Requires exactly as many added cards as Begin declared. The timed method computes all end
    /// positions now; otherwise the plain one-by-one or group mode is used.
    /// </summary>
    public bool AnimMoveCardsBetweenGroupsEnd(bool useTimedMethod) { //useTimedMethod is better if you only have one id cards leaving different groups, and possibly id cards entering different groups
        if(_anims[_animSetupNum].On||_anims[_animSetupNum].Type!=AnimType.MoveCardsFromGroupToGroup) {
            Log.Error("Not prepared");
            return false;
        }
        if(_anims[_animSetupNum].CurCard!=_anims[_animSetupNum].NumCards) {
            Log.Error("Incorrect number of cards added");
            return false;
        }
        
        if(useTimedMethod) {
            _anims[_animSetupNum].MoveOneByOneTimed=true;
            _anims[_animSetupNum].MoveOneByOneTimedDone=false;
            AnimTickMoveOneByOneTimedGetFinalPositions(_animSetupNum);
        } else {
            _anims[_animSetupNum].MoveOneByOneTimed=false;
        }

        _anims[_animSetupNum].RotateReverse=false;
        // -1 keeps the speed stored by Begin, and null keeps its finished callback.
        return AnimSetFinalSettings(-1, null);
    }

    //these are cards that have stayed in the same group, but deal with them
    //here so they are included in anims for when stock to talon, etc
    public bool AnimRelaignCardsInGroup(CardGroup group, float speed, sbyte changeAllCardsFaceUp, ANIM_FINISHED_CB FinishedCb, bool updateCardAdjustments, bool setNewSpacing=false, float faceUpGapMult=0, float faceUpGapSpace=0, float backUpGapMult=0, float backUpGapSpace=0) {
        // Animates every card of one group from its current layout to a fresh alignment,
        // optionally with new spacing and face changes. Only the four horizontal layouts are
        // accepted.
        if(_anims[_animSetupNum].On) {
            Log.Error("Animation already On");
            return false;
        }
        if(speed<=0.0f) {
            Log.Error("Invalid Speed");
            return false;
        }
        if(group==null) {
            return false;
        }
        if(group._vars.Align!=CardGroup.AlignType.HorzFromCenter&&group._vars.Align!=CardGroup.AlignType.HorzFanBottom&&group._vars.Align!=CardGroup.AlignType.HorzFanTop&&group._vars.Align!=CardGroup.AlignType.HorzSpreadFan2) {
            Log.Error("Not supported for that alignment");
            return false;
        }
        // An empty group finishes at once: the finished callback runs directly and no animation is
        // switched on.
        if(group.GetNumCards()<1) {
            if(FinishedCb!=null) {
                FinishedCb(_animSetupNum);
            }
            return true;
        }

        //create anim
        _anims[_animSetupNum]=new Anim(group.GetNumCards());
        _anims[_animSetupNum].NumCurCards=group.GetNumCards();
        _anims[_animSetupNum].Speed=speed;
        _anims[_animSetupNum].RealignSetNewSpacing=setNewSpacing;
        _anims[_animSetupNum].RealignFaceUpGapMult=faceUpGapMult;
        _anims[_animSetupNum].RealignFaceUpGapSpace=faceUpGapSpace;
        _anims[_animSetupNum].RealignBackUpGapMult=backUpGapMult;
        _anims[_animSetupNum].RealignBackUpGapSpace=backUpGapSpace;
        Anim a=_anims[_animSetupNum];

        int i;
        // Starting cards are captured before realigning, because realigning moves the group's real
        // cards.
        for(i=0; i<group.GetNumCards(); i++) { //do before anything else
            AnimCard ac=a.Cards[i];

            Card fc=group.GetCard(i);
            ac.FromCard=new Card(fc, false);
            ac.FromGroup=group;
            ac.ToGroup=group;
            ac.FromNum=-1;
            ac.ToNum=-1;
            ac.Speed=speed;
        }

        //change faceup or down and apply alignment etc
        if(setNewSpacing) {
            // Realigning places the real cards at their final spots; these are read back below as
            // the targets.
            group.RefreshAlignment(group.GetNumCards(), true, faceUpGapMult, faceUpGapSpace, backUpGapMult, backUpGapSpace, false);
        } else {
            group.RefreshAlignment(group.GetNumCards(), false, 0.0f, 0.0f, 0.0f, 0.0f, false);
        }
 
        for(i=0; i<group.GetNumCards(); i++) {
            AnimCard ac=a.Cards[i];
            Card tc=group.GetCard(i); //toCard
            ac.ToCard=new Card(tc, false);
            // Face codes: 1 turns every card over, 2 sets all face down, 3 sets all face up, and 0
            // or below leaves faces as they are.
            if(changeAllCardsFaceUp>0) {
                switch(changeAllCardsFaceUp) {
                case 1: //inverse
                    ac.ToCard.SetFaceUp(!ac.ToCard.GetFaceUp());
                    break;
                case 2: //set face down
                    ac.ToCard.SetFaceUp(false);
                    break;
                case 3: //set face up
                    ac.ToCard.SetFaceUp(true);
                    break;
                }
            }
            ac.RenderCard=new Card(tc, false);
            ac.TraverseState=0; //begin

            if(updateCardAdjustments) {
                ac.ToCard.CallUpdateAdjustmentsCB();
            }
        }
        //do after 'from's and 'to's
        for(i=0; i<group.GetNumCards(); i++) {
            AnimCard ac=a.Cards[i];
            // Each real card gets its starting data back, so the group looks unchanged until the
            // animation moves it.
            group.GetCard(i).CopyFromOtherCard(ac.FromCard, false, true, true);
        }

        a.Type=AnimType.RepositionAllCardsInGroup;
        a.RotateReverse=group._vars.RotateReverse;
        return AnimSetFinalSettings(speed, FinishedCb);
    }

    //can be used when dragging at the start of the drag, for example
    public bool AnimSwapTwoCardsInAGroup(CardGroup group, short card1, short card2, float speed, ANIM_FINISHED_CB FinishedCb, bool updateCardAdjustments = true) {
        // Swaps two cards of one group by moving each to the other's place; stacked groups are
        // rejected.
        if(_anims[_animSetupNum].On) {
            Log.Error("Animation already On");
            return false;
        }
        if(speed<=0.0f) {
            Log.Error("Invalid Speed");
            return false;
        }
        if(group==null) {
            return false;
        }
        if(card1<0||card2<0||card1>=group.GetNumCards()||card2>=group.GetNumCards()) {
            Log.Error("Invalid Parameters");
            return false;
        }
        if(group._vars.Align==CardGroup.AlignType.Stacked) {
            Log.Error("Not supported for that alignment");
            return false;
        }

        //create anim
        _anims[_animSetupNum]=new Anim(2);

        //setup
        _anims[_animSetupNum].Cards[0].FromNum=card1;
        // The two entries cross over: card1 goes to card2's slot and card2 to card1's slot, and
        // each target card comes from the slot it lands on.
        _anims[_animSetupNum].Cards[1].FromNum=card2;
        _anims[_animSetupNum].Cards[0].ToNum=card2;
        _anims[_animSetupNum].Cards[1].ToNum=card1;
        _anims[_animSetupNum].Cards[0].FromCard=new Card(group.GetCard(card1), false);
        _anims[_animSetupNum].Cards[1].FromCard=new Card(group.GetCard(card2), false);
        _anims[_animSetupNum].Cards[0].ToCard=new Card(group.GetCard(card2), false);
        _anims[_animSetupNum].Cards[1].ToCard=new Card(group.GetCard(card1), false);
        if(updateCardAdjustments) {
            _anims[_animSetupNum].Cards[0].ToCard.CallUpdateAdjustmentsCB();
            _anims[_animSetupNum].Cards[1].ToCard.CallUpdateAdjustmentsCB();
        }
        _anims[_animSetupNum].Cards[0].FromGroup=group;
        _anims[_animSetupNum].Cards[1].FromGroup=group;
        // Without a to group, AnimSetFinalSettings keeps both cards in their group's own frame.
        _anims[_animSetupNum].Cards[0].ToGroup=null;
        _anims[_animSetupNum].Cards[1].ToGroup=null;

        _anims[_animSetupNum].Type=AnimType.SwapTwoCardsInGroup;
        _anims[_animSetupNum].NumCurCards=2;
        _anims[_animSetupNum].Cards[0].Show=true;
        _anims[_animSetupNum].Cards[1].Show=true;
        _anims[_animSetupNum].RotateReverse=group._vars.RotateReverse;

        for(int i=0; i<_anims[_animSetupNum].Cards.Length; i++) {
            // Each entry gets a new render card; the tick moves the group's real cards, so the
            // swap shows through normal group drawing.
            _anims[_animSetupNum].Cards[i].RenderCard=new Card(this);
        }

        return AnimSetFinalSettings(speed, FinishedCb);
    }

    //can be used to do anything - every tick it calls your callbacks for the anim and each card type so you can control the animation
    public bool SetupCustomAnimation(int numCards, float speed, ANIM_CB mainInitCb, ANIM_CB mainTickCb, ANIM_CARD_CB cardInitCb, ANIM_CARD_CB cardTickCb, ANIM_FINISHED_CB FinishedCb, bool updateCardAdjustments) {
        // Builds an animation driven entirely by callbacks: the main and per-card tick callbacks
        // run every frame, and the init callbacks run once.
        if(_anims[_animSetupNum].On) {
            Log.Error("Animation already On");
            return false;
        }
        if(speed<=0.0f) {
            Log.Error("Invalid Speed");
            return false;
        }
        if(numCards<=0) {
            Log.Error("Invalid num cards "+numCards.ToString());
            return false;
        }

        //create anim
        _anims[_animSetupNum]=new Anim(numCards);
        _anims[_animSetupNum].NumCurCards=numCards;
        _anims[_animSetupNum].CustomMainTickCb=mainTickCb;
        _anims[_animSetupNum].CustomCardTickCb=cardTickCb;
        _anims[_animSetupNum].Type=AnimType.CustomAnimation;
        _anims[_animSetupNum].RotateReverse=false;

        for(int i=0; i<_anims[_animSetupNum].Cards.Length; i++) {
            _anims[_animSetupNum].Cards[i].RenderCard=new Card(this);
        }

        // The slot is switched on first, so the init callbacks see an active animation with its
        // final settings applied.
        if(AnimSetFinalSettings(speed, FinishedCb)==false) {
            return false;
        }

        //call init funcs
        if(mainInitCb!=null)
            mainInitCb(_animSetupNum);
        if(cardInitCb!=null) {
            for(int i=0; i<numCards; i++) {
                cardInitCb(i, ref _anims[_animSetupNum].Cards[i]);
            }
        }
        return true;
    }

    //set sound for each card - call after you have selected the animation
    public bool AnimSetSoundsForAllCards(int startSoundNum, int endSoundNum) {
        // Must follow a setup call, since those switch the slot on.
        if(!_anims[_animSetupNum].On) {
            Log.Error("Animation not On");
            return false;
        }

        for(int i=0; i<_anims[_animSetupNum].NumCards; i++) {
            if(startSoundNum>=0) {
                // Stored plus one: sound 0 is stored as 1, and a negative argument stores 0,
                // meaning no sound.
                _anims[_animSetupNum].Cards[i].StartSoundNum=startSoundNum+1;
            } else {
                _anims[_animSetupNum].Cards[i].StartSoundNum=0;
            }
            if(endSoundNum>=0) {
                _anims[_animSetupNum].Cards[i].EndSoundNum=endSoundNum+1;
            } else {
                _anims[_animSetupNum].Cards[i].EndSoundNum=0;
            }
        }

        return true;
    }

    //as above, but each card's sounds come from the callbacks (null gives no sound)
    public bool AnimSetSoundsForAllCardsCB(ANIM_GET_SOUND_NUM_CB startSoundCb, ANIM_GET_SOUND_NUM_CB endSoundCb) {
        if(!_anims[_animSetupNum].On) {
            Log.Error("Animation not On");
            return false;
        }

        for(int i=0; i<_anims[_animSetupNum].NumCards; i++) {
            AnimCard ac=_anims[_animSetupNum].Cards[i];
            // A null callback or a negative return gives the card no sound; otherwise the result
            // is stored plus one.
            int startSoundNum=startSoundCb!=null ? startSoundCb(in ac, i) : -1;
            int endSoundNum=endSoundCb!=null ? endSoundCb(in ac, i) : -1;
            ac.StartSoundNum=startSoundNum>=0 ? startSoundNum+1 : 0;
            ac.EndSoundNum=endSoundNum>=0 ? endSoundNum+1 : 0;
        }

        return true;
    }

    //called by anim tick functions
    public void AnimEnd(int animNum, bool callFinishedCb) {
        // Finishes a slot: the slot is idled first, then the finished, post-finished,
        // end-or-cancel and any-started-or-ended callbacks run in that order, the first two only
        // when callFinishedCb is true.
        if(animNum<0||animNum>=MAX_ANIMS) {
            Log.Error("Bad animation number "+animNum.ToString());
            return;
        }

        // Callbacks are read before the slot is reset, so they can start a new animation in the
        // same slot, which now reports not On.
        ANIM_FINISHED_CB _finishedCB=_anims[animNum].FinishedCb;
        ANIM_CB _postFinishedCB=_anims[animNum].PostFinishedCb;

        _anims[animNum]=new Anim(0); //'destroy' the animation

        if(_finishedCB!=null&&callFinishedCb)
            _finishedCB(animNum);
        if(_postFinishedCB!=null&&callFinishedCb)
            _postFinishedCB(animNum);

        if(_animEndOrCancelCb[animNum]!=null)
            _animEndOrCancelCb[animNum](animNum);

        if(_animAnyStartedOrEndedCb!=null) {
            _animAnyStartedOrEndedCb(animNum, false, true);
        }
    }

    /// <summary>
    /// Affects slot 0 only, whatever slot is set up.
    /// </summary>
    public void AnimEnd(bool callFinishedCb = false) { //ends anim 0 only
        AnimEnd(0, callFinishedCb);
    }

    //for everything to stop at once
    public void AnimCancel(int animNum) {
        // Idles the slot without running the finished callbacks; only the end-or-cancel and
        // any-started-or-ended callbacks are told.
        if(animNum<0||animNum>=MAX_ANIMS) {
            Log.Error("Bad animation number "+animNum.ToString());
            return;
        }

        _anims[animNum]=new Anim(0); //'destroy' the animation

        if(_animEndOrCancelCb[animNum]!=null)
            _animEndOrCancelCb[animNum](animNum);

        if(_animAnyStartedOrEndedCb!=null) {
            _animAnyStartedOrEndedCb(animNum, false, true);
        }
    }

    /// <summary>
    /// Cancels every slot, running the per-slot callbacks even for slots that were already idle.
    /// </summary>
    public void AnimCancel() {
        for(int i=0; i<MAX_ANIMS; i++) {
            AnimCancel(i);
        }
    }

    /// <summary>
    /// Ticks every slot in index order and returns false if any slot's tick reported a problem.
    /// </summary>
    public bool AnimTick() { //ticks all animations - do *before* render so we can update cards in groups - returns false if something happened
        bool res=true;
        for(int i=0; i<MAX_ANIMS; i++) {
            if(!DoAnimTick(i))
                res=false;
        }
        return res;
    }

    //if only one anim on, use AnimTick instead
    public bool DoAnimTick(int animNum) {
        // Advances one slot by one frame according to its type; an idle slot returns true with no
        // work.
        if(animNum<0||animNum>=MAX_ANIMS) {
            Log.Error("Bad animation number "+animNum.ToString());
            return false;
        }

        Anim at=_anims[animNum];

        if(at.On==false) {
            return true;
        }

        switch(at.Type) {
        case AnimType.MoveCardsFromGroupToGroup:
            // A move picks its tick by mode: the group mode, the timed one-by-one mode, or plain
            // one-by-one.
            if(at.MoveGroup) //if all cards move at one time in a subgroup
                AnimTickMoveGroup(animNum);
            else if(at.MoveOneByOneTimed)
                AnimTickMoveOneByOneTimed(animNum);
            else
                AnimTickMoveOneByOne(animNum);

            //check if finished
            if((at.MoveOneByOneTimed&&at.MoveOneByOneTimedDone)||(at.MoveOneByOneTimed==false&&(at.CurCard>=at.NumCards||at.NumCurCards<=0))) {
                // A timed move is done when every card has landed; an untimed move is done once
                // CurCard has passed every card. Hidden placeholder cards left in the from groups
                // are then removed before the slot ends.
                int i;
                for(i=0; i<at.NumCards; i++) {
                    AnimCard ac=at.Cards[i];
                    if(ac.FromGroup!=null) { //shift the cards up to fill the 'from' group again.
                        bool done;
                        do {
                            done=false;
                            CardGroup g=ac.FromGroup;
                            for(short j=0; j<g.GetNumCards(); j++) {
                                // One hidden card is removed per pass and the scan restarts,
                                // because removing a card shifts the later indices; the loop stops
                                // on a pass that finds none.
                                if(ac.FromGroup.GetCard(j)._hide) { //this will only execute *once*
                                    g.RemoveCard(j, false);
                                    j=(short)(g.GetNumCards()+1);
                                    done=true;
                                }
                            }
                        } while(done);
                    }
                }

                AnimEnd(animNum, true);
                return true;
            }
            break;
        case AnimType.RepositionAllCardsInGroup:
            AnimTickRepositionAll(animNum);
            break;
        case AnimType.SwapTwoCardsInGroup:
            AnimTickSwapTwoCards(animNum);
            break;
        case AnimType.InsertCardFromGroupIntoGroup:
            AnimTickInsertCardFromGroupIntoGroup(animNum);
            break;
        case AnimType.CustomAnimation:
            AnimCustomAnimation(animNum);
            break;
        // An unknown type ends the slot at once, calling the finished callbacks.
        default:
            Log.Error("Unknown anim type");
            AnimEnd(animNum, true);
            return true;
        }

        return true;
    }

    /// <summary>
    /// Plain one-by-one: a window of NumCurCards cards starting at CurCard is in flight. The first
    /// starts at once and each later one waits for the card before it to travel part of the way,
    /// and landed cards are appended to the to group.
    /// </summary>
    public void AnimTickMoveOneByOne(int animNum) { //normal move-one-by-one
        if(animNum<0||animNum>=MAX_ANIMS) {
            Log.Error("Bad animation number "+animNum.ToString());
            return;
        }

        Anim at=_anims[animNum];

        // Window positions past the last card are skipped, so the window shrinks at the end.
        for(int j=0; j<at.NumCurCards; j++) { //num cards that can be moving at the same time
            if(j+at.CurCard<at.NumCards) {
                AnimCard ac=at.Cards[j+at.CurCard];
                CardGroup fromG=ac.FromGroup;
                CardGroup toG=ac.ToGroup;

                if(fromG==null||toG==null) {
                    Log.ErrorInternalError(null);
                    AnimEnd(animNum, true);
                    return;
                }

                // State 0 sets up the flight, 1 is moving, 2 is waiting for the card ahead.
                if(ac.TraverseState==0) { //begin
                    //begin traverse
                    ac.TraverseState=1;
                    ac.TraverseAmount=0.0f;

                    if(ac.FromNum<0||ac.FromNum>=fromG.GetNumCards()) {
                        Log.Error("Bad from card");
                        AnimEnd(animNum, true);
                        return;
                    }

                    //setup move and rot variables
                    ac.MoveStart=ac.FromCard.GetActualPos();
                    ac.MoveRotStart=ac.FromCard._rot;

                    // The last card is taken off by lowering the group count; any other card is
                    // only hidden, keeping later indices stable until DoAnimTick removes hidden
                    // cards at the end.
                    if(ac.FromNum==fromG.GetNumCards()-1) { //from last card, which we don't need since we copied it
                        fromG._vars.NumCards--;
                        fromG.UpdateVars(true);
                    } else {
                        fromG.GetCard(ac.FromNum)._hide=true; //use this card for the moving one
                    }

                    //initialise start pos and rot
                    ac.RenderPos=ac.MoveStart;
                    ac.RenderRot=ac.MoveRotStart;
                    // A target slot gives the landing spot from the to group; -1 flies to the
                    // origin with no rotation.
                    if(ac.ToNum>=0) { //should always happen
                        //end move and rot variables
                        ac.MoveEnd=toG.GetCard(ac.ToNum, true)._fixedPos; //position card will be placed to
                        ac.MoveRotEnd=ac.ToCard._rot;
                    } else if(ac.ToNum==-1) {
                        ac.MoveEnd=Vector3.Zero;
                        ac.MoveRotEnd=Vector3.Zero;
                    } else {
                        Log.Error("Bad to num "+ac.ToNum.ToString()+".");
                        return;
                    }
               
                    ac.MoveLen.X=ac.MoveEnd.X-ac.MoveStart.X;
                    ac.MoveLen.Y=ac.MoveEnd.Y-ac.MoveStart.Y;
                    ac.MoveLen.Z=ac.MoveEnd.Z-ac.MoveStart.Z;
                    ac.MoveRotLen.X=ac.MoveRotEnd.X-ac.MoveRotStart.X;
                    ac.MoveRotLen.Y=ac.MoveRotEnd.Y-ac.MoveRotStart.Y;
                    ac.MoveRotLen.Z=ac.MoveRotEnd.Z-ac.MoveRotStart.Z;

                    // Only the window's first card moves at once; the others stay hidden and wait
                    // in state 2.
                    if(j==0) { //first card must be first
                        ac.TraverseState=1;
                        ac.Show=true;
                    } else { //all other cards can only start moving once prev card is far enough
                        ac.TraverseState=2;
                        ac.Show=false;
                    }

                    //move and draw a bit and do smaller parts of animation
                    AnimTickGetCardRenderPosAndRots(animNum, j+at.CurCard);

                    //do start sound
                    AnimPlaySound(ac.StartSoundNum, AnimType.MoveCardsFromGroupToGroup, ac, true);
                } else { //other begin states
                    if(ac.TraverseState==1) { //continue moving state
                        // Travel grows by speed times frame time. At overall speed 1, card speed 2
                        // and 60 frames per second it adds about 0.033 a frame, so a flight takes
                        // 30 frames.
                        ac.TraverseAmount+=_animOverallSpeedVar.Value*ac.Speed*_program._fpsInverse; //_fpsInverse is delta
                    } else { //waiting state - wait till prev card is past a certain point
                        // A waiting card starts once the card ahead passes 1/NumCurCards of its
                        // flight. With 2 cards in flight it starts at the halfway mark.
                        if(at.Cards[j+at.CurCard-1].TraverseAmount>1.0f/at.NumCurCards) {
                            ac.TraverseState=1;
                            ac.Show=true;
                        }
                    }

                    if(ac.TraverseAmount<1.0f) { //we haven't reached the end yet
                        AnimTickGetCardRenderPosAndRots(animNum, j+at.CurCard);
                    } else { //ended
                        ac.Show=false;
                        // Between groups, the card must land on the to group's end, so the group
                        // must then hold ToNum or ToNum-1 cards; other counts end the animation.
                        if(ac.ToNum!=-1&&toG.GetNumCards()!=ac.ToNum&&toG!=fromG&&toG.GetNumCards()!=ac.ToNum-1) {
                            Log.Error("Unmatched to cards");
                            AnimEnd(animNum, true);
                            return;
                        }
                        if(toG.GetNumCards()>=toG.GetMaxNumCards()) {
                            Log.Error("Too many cards in to group");
                            AnimEnd(animNum, true);
                            return;
                        }

                        //copy faceup/angle values to card
                        ac.FromCard._faceUp=ac.ToCard._faceUp;
                        if(ac.ToNum!=-1) { //should always happen
                            ac.FromCard._rot=ac.ToCard._rot;
                            ac.FromCard._origRot=ac.ToCard._origRot;
                        }

                        //add to group and end moving
                        toG.AddCard(ac.FromCard, false, true, true);

                        // Only the window's first card advances the window; later cards land after
                        // it because they started later at the same speed.
                        if(j==0) {
                            at.CurCard++; //move to next card
                        }

                        AnimPlaySound(ac.EndSoundNum, AnimType.MoveCardsFromGroupToGroup, ac, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Computes each card's end position for the timed mode. Each card moving to another group is
    /// appended to its to group for the moment to read its aligned spot, and the second loop
    /// removes those temporary cards again.
    /// </summary>
    public bool AnimTickMoveOneByOneTimedGetFinalPositions(int animNum) {//when you know all available cards have been added to all groups
        if(animNum<0||animNum>=MAX_ANIMS) {
            Log.Error("Bad animation number "+animNum.ToString());
            return false;
        }

        Anim at=_anims[animNum];

        int i;
        for(i=0; i<at.NumCards; i++) {
            AnimCard ac=at.Cards[i];
            CardGroup fromG=ac.FromGroup;
            CardGroup toG=ac.ToGroup;

            if(ac==null||fromG==null||toG==null) {
                Log.ErrorInternalError(null);
                return false;
            }

            // Requires ToNum to equal the to group's count when the card is appended, so cards
            // sent to one group must be listed in slot order.
            if(toG!=fromG) { //from other group
                if(ac.ToNum>=0&&toG.GetNumCards()!=ac.ToNum) {
                    Log.Error("Unmatched to cards");
                    return false;
                }
                if(toG.GetNumCards()>=toG.GetMaxNumCards()) {
                    Log.Error("Too many cards in to group");
                    return false;
                }

                // The temporary copy takes the target face state while it is added, then the
                // card's own face state is restored.
                bool from=ac.FromCard._faceUp;
                ac.FromCard._faceUp=ac.ToCard._faceUp;
                toG.AddCard(ac.FromCard, false, true, true);
                ac.FromCard._faceUp=from;

                bool newSetting=ac.FromCard._faceUp;
                ac.FromCard._faceUp=ac.ToCard._faceUp;
                if(ac.ToNum>=0) { //should always happen
                    ac.MoveEnd=toG.GetCard(ac.ToNum, true)._fixedPos; //position card will be placed to
                    ac.MoveRotEnd=ac.ToCard._rot;
                } else {
                    ac.MoveEnd=Vector3.Zero;
                    ac.MoveRotEnd=Vector3.Zero;
                }
                ac.FromCard._faceUp=newSetting;
            } else { //same group and therefore cards
                // Within one group the card must return to its own slot; only its position and
                // rotation change.
                if(ac.FromNum!=ac.ToNum) {
                    Log.Error("Different cards in same group not supported.");
                    return false;
                }
                if(ac.FromNum<0||ac.FromNum>=fromG.GetNumCards()) {
                    Log.Error("Bad card num: "+ac.FromNum.ToString()+" ("+fromG.GetNumCards().ToString()+")");
                    return false;
                }
                ac.MoveEnd=fromG.GetCard(ac.ToNum, true)._fixedPos;
                ac.MoveRotEnd=ac.ToCard._rot;
            }
        }

        //clean up - done here to get final pos and angle
        for(i=0; i<at.NumCards; i++) {
            // Each temporary card is taken off the end and the group realigned, leaving the to
            // groups as they were.
            AnimCard ac=at.Cards[i];
            CardGroup toG=ac.ToGroup;

            if(ac==null||toG==null) {
                Log.Error("Internal Error 2");
                return false;
            }
            if(ac.ToGroup!=ac.FromGroup) { //from other group
                toG.RemoveCardFromEnd();
                toG.RefreshAlignment(0, false, 0.0f, 0.0f, 0.0f, 0.0f, false);
            }
        }


        //set all other cards to same speed
        for(i=1; i<at.NumCards; i++) {
            // Every card takes the first card's speed, so all flights last equally long and cards
            // land in the order they started.
            at.Cards[i].Speed=at.Cards[0].Speed;
        }
        return true;
    }

    /// <summary>
    /// Timed one-by-one: cards launch at a fixed rate whether or not earlier cards have landed.
    /// Cards leaving a group are taken off or hidden as they launch, and are added to the to group
    /// or copied into their slot as they land.
    /// </summary>
    public void AnimTickMoveOneByOneTimed(int animNum) { //use this if only one id cards leaving any group, and possibly id cards entering any group
        if(animNum<0||animNum>=MAX_ANIMS) {
            Log.Error("Bad animation number "+animNum.ToString());
            return;
        }

        Anim at=_anims[animNum];

        // Only one card per launch step is supported, so NumCurCards must be 1.
        if(at.NumCurCards!=1) {
            Log.Error("Only one card at a time supported");
            AnimEnd(animNum, true);
            return;
        }

        // The launch clock CurCardTrav grows every frame, and a card launches each time its whole
        // part passes the next card index.
        if(at.CurCard<at.NumCards) { //some cards to start (as moving card only starts after a bit)
            at.CurCardTrav+=_animMoveOneByOneTimeSpeedMult*_animOverallSpeedVar.Value*_program._fpsInverse;
            // At rate 3, speed 1 and 60 frames per second the clock grows 0.05 a frame, so the
            // first card leaves after 20 frames and another every 20 frames after it.
            while(at.CurCard<(int)at.CurCardTrav&&at.CurCard<at.NumCards) { //CurCardTrav goes up over time
                AnimCard ac=at.Cards[at.CurCard];
                CardGroup fromG=ac.FromGroup;
                CardGroup toG=ac.ToGroup;

                if(ac==null||fromG==null||toG==null) {
                    Log.ErrorInternalError(null);
                    return;
                }

                //begin traverse
                ac.TraverseState=1;
                ac.Show=true;
                ac.TraverseAmount=0.0f;

                //setup move and rot variables
                ac.MoveStart=ac.FromCard._fixedPos; //when shuffling, alignment wasn't being set, and didn't move the correct card
                ac.MoveRotStart=ac.FromCard._rot;

                // Cards staying in their group neither shrink nor hide it; only their render copy
                // moves.
                if(ac.FromGroup!=ac.ToGroup) {
                    if(ac.FromNum<0||ac.FromNum>=fromG.GetNumCards()) {
                        Log.Error("Bad from card");
                        AnimEnd(animNum, true);
                        return;
                    }

                    if(ac.FromNum==fromG.GetNumCards()-1) { //from last card, which we don't need since we copied it
                        fromG._vars.NumCards--;
                        fromG.UpdateVars(true);
                    } else {
                        Card fromC=fromG.GetCard(ac.FromNum); //fromCard
                        if(fromC==null) {
                            Log.Error("No fc.");
                            AnimEnd(animNum, true);
                            return;
                        }
                        fromC._hide=true; //use this card for the moving one
                    }
                }

                //initialise start pos and rot
                ac.RenderPos=ac.MoveStart;
                ac.RenderRot=ac.MoveRotStart;

                ac.MoveLen.X=ac.MoveEnd.X-ac.MoveStart.X;
                ac.MoveLen.Y=ac.MoveEnd.Y-ac.MoveStart.Y;
                ac.MoveLen.Z=ac.MoveEnd.Z-ac.MoveStart.Z;
                ac.MoveRotLen.X=ac.MoveRotEnd.X-ac.MoveRotStart.X;
                ac.MoveRotLen.Y=ac.MoveRotEnd.Y-ac.MoveRotStart.Y;
                ac.MoveRotLen.Z=ac.MoveRotEnd.Z-ac.MoveRotStart.Z;

                //move and draw a bit and do smaller parts of animation
                AnimTickGetCardRenderPosAndRots(animNum, at.CurCard);

                //do start sound
                AnimPlaySound(ac.StartSoundNum, AnimType.MoveCardsFromGroupToGroup, ac, true);

                //next card!
                at.CurCard++;
            }
        }

        //states
        bool someoneFinished=false;
        // Every launched card moves on; a card reaching full travel lands and goes to state 2.
        for(int j=0;j<at.NumCards; j++) {
            AnimCard ac=at.Cards[j];
            CardGroup fromG=ac.FromGroup;
            CardGroup toG=ac.ToGroup;

            if(ac==null||fromG==null||toG==null) {
                Log.ErrorInternalError(null);
                AnimEnd(animNum, true);
                return;
            }

            if(ac.TraverseState==1) { //go through all moving cards
                //add speed
                ac.TraverseAmount+=_animOverallSpeedVar.Value*ac.Speed*_program._fpsInverse;

                //last 'run'
                if(ac.TraverseAmount<1.0f) { //we haven't reached the end yet
                    AnimTickGetCardRenderPosAndRots(animNum, j);
                } else { //ended
                    ac.Show=false;
                
                    // A card from another group is appended to its target with the target face
                    // state; a card in the same group overwrites its slot's card with the target
                    // data.
                    if(ac.FromGroup!=ac.ToGroup) {
                        if(ac.ToNum!=-1&&toG.GetNumCards()!=ac.ToNum&&toG!=fromG&&toG.GetNumCards()!=ac.ToNum-1) {
                            Log.Error("Unmatched to cards");
                            AnimEnd(animNum, true);
                            return;
                        }
                        if(toG.GetNumCards()>=toG.GetMaxNumCards()) {
                            Log.Error("Too many cards in to group");
                            AnimEnd(animNum, true);
                            return;
                        }
                        ac.FromCard._faceUp=ac.ToCard._faceUp;//copy face up value as we add card
                        toG.AddCard(ac.FromCard, false, true, true);
                    } else { //same group - don't add a card
                        Card toC=toG.GetCard(ac.ToNum);
                        if(toC==null) {
                            Log.Error("Bad to num: "+ac.ToNum.ToString()+" ("+toG.GetNumCards().ToString()+").");
                            AnimEnd(animNum, true);
                            return;
                        }
                        toC.CopyFromOtherCard(ac.ToCard, false, true, true);
                    }
                    AnimPlaySound(ac.EndSoundNum, AnimType.MoveCardsFromGroupToGroup, ac, false);
                    ac.TraverseState=2; //ending
                    someoneFinished=true;
                }
            }
        }

        // The move is marked done only when every card is in state 2, checked only on ticks where
        // some card landed.
        if(someoneFinished) {
            bool done=true;
            for(int j=0; j<at.NumCards; j++) {
                if(at.Cards[j].TraverseState!=2) {
                    done=false;
                    j=at.NumCards;
                    break;
                }
            }
            if(done) {
                at.MoveOneByOneTimedDone=true;
            }
        }
    }

    /// <summary>
    /// All cards move together. On the first tick they are taken out of their groups, and their end
    /// spots are found by aligning them inside the to group for a moment; when card 0 completes its
    /// travel they are all added to the to group.
    /// </summary>
    public void AnimTickMoveGroup(int animNum) {
        if(animNum<0||animNum>=MAX_ANIMS) {
            Log.Error("Bad animation number "+animNum.ToString());
            return;
        }

        Anim at=_anims[animNum];
        // Card 0's state and travel stand for the whole group, since all cards share the start
        // tick and speed.
        AnimCard ac=at.Cards[0];
        if(at.NumCards<1) {
            Log.Error("No Cards");
            AnimEnd(animNum, true);
            return;
        }
        int i;
        CardGroup toG=at.Cards[0].ToGroup;
        if(toG==null) {
            Log.ErrorInternalError(null);
            AnimEnd(animNum, true);
            return;
        }

        if(ac.TraverseState==0) { //begin
            //begin traverse
            for(i=0; i<at.NumCards; i++) {
                AnimCard tmpAc=at.Cards[i];
                tmpAc.TraverseState=1;
                tmpAc.TraverseAmount=0.0f;
            }

            //setup move and rot variables
            for(i=0; i<at.NumCards; i++) {
                AnimCard tmpAc=at.Cards[i];
                tmpAc.MoveStart=tmpAc.FromCard._fixedPos;
                tmpAc.MoveRotStart=tmpAc.FromCard._rot;
                tmpAc.RenderPos=tmpAc.MoveStart;
                tmpAc.RenderRot=tmpAc.MoveRotStart;
            }

            //remove from the 'from' groups
            for(i=0; i<at.NumCards; i++) {
                // When cards were taken from the end, FromNum falls with each index, so removing
                // in index order leaves the remaining indices valid.
                AnimCard tmpAc=at.Cards[i];
                if(tmpAc.FromGroup!=null) {
                    tmpAc.FromGroup.RemoveCard(tmpAc.FromNum, true);
                }
            }

            // Cards are appended for the moment with rotations and gap multipliers taken in the
            // chosen direction, so alignment matches the final layout.
            for(i=0; i<at.NumCards; i++) {
                toG.AddCard(at.Cards[i].FromCard, false, true, true);
                AnimCard ac2;
                if(at.MoveGroupReverse==1) { //forward
                    ac2=at.Cards[i];
                } else { //backward
                    ac2=at.Cards[at.NumCards-i-1];
                }
                Card tc=toG.GetCard(toG.GetNumCards()-1, false); //tc = toCard
                if(tc!=null) {
                    tc._origRot=ac2.FromCard._origRot;
                    tc._rot=ac2.FromCard._rot;
                    tc._xGapMult=ac2.FromCard._xGapMult;
                    tc._yGapMult=ac2.FromCard._yGapMult;
                }
            }
            // Aligns the group with the temporary cards, giving the end spots read next.
            toG.RefreshAlignment(0, false, 0.0f, 0.0f, 0.0f, 0.0f, false);

            //set end pos and angle using all cards at once
            for(i=0; i<at.NumCards; i++) {
                AnimCard tmpAc=at.Cards[i];
                // Card i ends at the slot i places from the end, so card 0, taken from the top of
                // its source, ends on top.
                tmpAc.MoveEnd=toG.GetCard(toG.GetNumCards()-i-1, true)._fixedPos;
                tmpAc.MoveRotEnd=toG.GetCard(toG.GetNumCards()-i-1, true)._rot;
            }

            //remove the temporary cards from last step
            for(i=0; i<at.NumCards; i++) {
                // The temporary cards are taken off again; the real cards arrive when the travel
                // ends.
                toG.RemoveCardFromEnd();
            }

            for(i=0; i<at.NumCards; i++) { //setup move and rot variables
                AnimCard tmpAc=at.Cards[i];
                tmpAc.MoveLen.X=tmpAc.MoveEnd.X-tmpAc.MoveStart.X;
                tmpAc.MoveLen.Y=tmpAc.MoveEnd.Y-tmpAc.MoveStart.Y;
                tmpAc.MoveLen.Z=tmpAc.MoveEnd.Z-tmpAc.MoveStart.Z;
                tmpAc.MoveRotLen.X=tmpAc.MoveRotEnd.X-tmpAc.MoveRotStart.X;
                tmpAc.MoveRotLen.Y=tmpAc.MoveRotEnd.Y-tmpAc.MoveRotStart.Y;
                tmpAc.MoveRotLen.Z=tmpAc.MoveRotEnd.Z-tmpAc.MoveRotStart.Z;

                tmpAc.TraverseState=1;
                tmpAc.Show=true;

                //move and draw a bit and do smaller parts of animation
                AnimTickGetCardRenderPosAndRots(animNum, i);
            }

            //do start sound from first card
            AnimCard tmpAc2=at.Cards[0];
            AnimPlaySound(tmpAc2.StartSoundNum, AnimType.MoveCardsFromGroupToGroup, tmpAc2, true);
        } else { //other begin states
            //add speed
            for(i=0; i<at.NumCards; i++) {
                AnimCard tmpAc=at.Cards[i];
                tmpAc.TraverseAmount+=_animOverallSpeedVar.Value*tmpAc.Speed*_program._fpsInverse;
            }

            // All cards move until card 0 completes its travel, then all land in the same tick.
            if(ac.TraverseAmount<1.0f) { //we haven't reached the end yet
                for(i=0; i<at.NumCards; i++) {
                    AnimTickGetCardRenderPosAndRots(animNum, i);
                }
            } else { //ended //end moving
                ac.Show=false;
                // 1 adds cards in entry order, anything else in reverse. Taking A, B, C from the
                // end gives entries C, B, A, so reverse adds A, B, C and keeps their order, while
                // forward adds C, B, A and reverses it.
                for(i=0; i<at.NumCards; i++) {
                    AnimCard c;
                    if(at.MoveGroupReverse==1) { //forward
                        c=at.Cards[i];
                    } else { //backward
                        c=at.Cards[at.NumCards-i-1]; //start at end of subgroup of cards
                    }
                    // Each card lands with its target slot's position, face state and rotation.
                    c.FromCard._fixedPos=c.ToCard._fixedPos; //do this so bottom and fan card pos are set
                    c.FromCard._origPos=c.ToCard._origPos;
                    c.FromCard._faceUp=c.ToCard._faceUp; //copy face up value as we add card
                    c.FromCard._origRot=c.ToCard._origRot;  //copy <for example> fan angle
                    c.FromCard._rot=c.ToCard._rot; //copy <for example> fan angle
                    c.FromCard.UpdateMatrix();
                    toG.AddCard(c.FromCard, true, true, true);
                }

                // Setting CurCard to NumCards is what DoAnimTick reads as finished.
                at.CurCard=at.NumCards;

                AnimCard tmpAc=at.Cards[0];
                AnimPlaySound(tmpAc.EndSoundNum, AnimType.MoveCardsFromGroupToGroup, tmpAc, false);
            }
        }
    }

    //Do group repositioning in the style- physically going to from group and physically coming back to that group
    public void AnimTickRepositionAll(int animNum) {
        // Moves every card of a realigned group from its captured start to its target. The group's
        // own cards follow the render position each frame and take their final data one tick after
        // their travel completes.
        if(animNum<0||animNum>=MAX_ANIMS) {
            Log.Error("Bad animation number "+animNum.ToString());
            return;
        }

        Anim at=_anims[animNum];

        int j;
        bool someoneMoving=false;
        for(j=0; j<at.NumCards; j++) {
            // CurCard is 0 for this type, so entry j matches the group's card j.
            AnimCard ac=at.Cards[j+at.CurCard];
            CardGroup fromG=ac.FromGroup;

            if(ac==null||fromG==null) {
                Log.ErrorInternalError(null);
                AnimEnd(animNum, true);
                return;
            }
            if(fromG.GetNumCards()<=0) {
                Log.Error("No cards in from group");
                AnimEnd(animNum, true);
                return;
            }

            if(ac.TraverseState==0) { //begin
                //begin traverse
                ac.TraverseAmount=0.0f;

                //setup move and rot variables
                ac.MoveStart=ac.FromCard._fixedPos;
                ac.MoveRotStart=ac.FromCard._rot;

                //initialise start pos and rot
                ac.RenderPos=ac.MoveStart;
                ac.RenderRot=ac.MoveRotStart;

                ac.MoveEnd=ac.ToCard._fixedPos;
                ac.MoveRotEnd=ac.ToCard._rot;

                ac.MoveLen.X=ac.MoveEnd.X-ac.MoveStart.X;
                ac.MoveLen.Y=ac.MoveEnd.Y-ac.MoveStart.Y;
                ac.MoveLen.Z=ac.MoveEnd.Z-ac.MoveStart.Z;
                ac.MoveRotLen.X=ac.MoveRotEnd.X-ac.MoveRotStart.X;
                ac.MoveRotLen.Y=ac.MoveRotEnd.Y-ac.MoveRotStart.Y;
                ac.MoveRotLen.Z=ac.MoveRotEnd.Z-ac.MoveRotStart.Z;

                //move and draw a bit and do smaller parts of animation
                ac.TraverseState=1;
                someoneMoving=true;
                AnimTickGetCardRenderPosAndRots(animNum, j+at.CurCard);

                { //move the card in the card's group also used as a fail safe if something goes wrong in the animations - also in the state after this
                    Card c=fromG.GetCard(j);
                    Vector3? posNq=ac.RenderPos;
                    Vector3? rotNq=ac.RenderRot;
                    c.SetPosAndRot(in posNq, in rotNq);
                }

                // A card changing face draws both sides during the flip.
                if(ac.ToCard._faceUp!=ac.FromCard._faceUp) {
                    fromG.GetCard(j)._renderBothSides=true;
                }

                AnimPlaySound(ac.StartSoundNum, AnimType.RepositionAllCardsInGroup, ac, true);
            } else { //other begin states
                if(ac.TraverseState==1) { //continue moving state
                    ac.TraverseAmount+=_animOverallSpeedVar.Value*at.Speed*_program._fpsInverse;  //_fpsInverse is delta
                    if(ac.TraverseAmount<1.0f) { //we haven't reached the end yet
                        AnimTickGetCardRenderPosAndRots(animNum, j+at.CurCard);
                        Card c=fromG.GetCard(j);
                        Vector3? posNq=ac.RenderPos;
                        Vector3? rotNq=ac.RenderRot;
                        c.SetPosAndRot(in posNq, in rotNq);
                    } else { //ended
                        ac.TraverseState=2;
                    }
                    someoneMoving=true;
                } else if(ac.TraverseState==2) { //just ended
                    // State 2 copies the target data into the group card; state 3 marks it done.
                    // The animation ends on the first tick with no card in states 0 or 1.
                    fromG.GetCard(j, true).CopyFromOtherCard(ac.ToCard, false, true, true);
                    fromG.UpdateVars(true);
                    ac.TraverseState=3; //finished - don't do anything else to this card

                    AnimPlaySound(ac.EndSoundNum, AnimType.RepositionAllCardsInGroup, ac, false);
                }
            }
        }

        // Once every card is settled, the new spacing, if one was asked for, is applied to the
        // group before the slot ends.
        if(!someoneMoving) { //there are no cards left moving
            if(at.NumCards>0) {
                if(at.RealignSetNewSpacing==true) {
                    CardGroup fromGroup=at.Cards[0].FromGroup;
                    if(fromGroup!=null)
                        fromGroup.UpdateAlignment(0, at.RealignFaceUpGapMult, at.RealignFaceUpGapSpace, at.RealignBackUpGapMult, at.RealignBackUpGapSpace, false);
                }
            }
            AnimEnd(animNum, true);
        }
    }


    /// <summary>
    /// Moves the two cards of a swap toward each other's slot, moving the group's cards too, then
    /// writes each card's data into the slot it reached.
    /// </summary>
    public void AnimTickSwapTwoCards(int animNum) {
        if(animNum<0||animNum>=MAX_ANIMS) {
            Log.Error("Bad animation number "+animNum.ToString());
            return;
        }

        Anim at=_anims[animNum];

        int i;
        bool someoneMoving=false;
        for(i=0; i<2; i++) {
            AnimCard ac=at.Cards[i];
            CardGroup fromG=at.Cards[i].FromGroup;
            if(fromG==null) {
                Log.ErrorInternalError(null);
                AnimEnd(animNum, true);
                return;
            }
            // Looked up each tick, because the group's card at each index is moved along and
            // finally overwritten.
            Card fromCard=fromG.GetCard(ac.FromNum); //these should end up as moved cards
            Card toCard=fromG.GetCard(ac.ToNum, true);

            // 0 sets up the flight, 1 moves, 2 writes the result, 3 is done. The slot ends on a
            // tick where neither card is in states 0 to 2.
            switch(ac.TraverseState) {
            case 3: //already moved and in position
                break;
            case 0: //begin
                ac.MoveStart=ac.FromCard._fixedPos;
                ac.MoveEnd=ac.ToCard._fixedPos;
                ac.MoveLen.X=ac.MoveEnd.X-ac.MoveStart.X;
                ac.MoveLen.Y=ac.MoveEnd.Y-ac.MoveStart.Y;
                ac.MoveLen.Z=ac.MoveEnd.Z-ac.MoveStart.Z;
                ac.MoveRotStart=ac.FromCard._rot;
                ac.MoveRotEnd=ac.ToCard._rot;
                ac.MoveRotLen.X=ac.MoveRotEnd.X-ac.MoveRotStart.X;
                ac.MoveRotLen.Y=ac.MoveRotEnd.Y-ac.MoveRotStart.Y;
                ac.MoveRotLen.Z=ac.MoveRotEnd.Z-ac.MoveRotStart.Z;
               
                //initialise start pos and rot
                ac.RenderPos=ac.MoveStart;
                ac.RenderRot=ac.MoveRotStart;

                ac.TraverseState=1;
                ac.TraverseAmount=0.0f;
                AnimTickGetCardRenderPosAndRots(animNum, i); //move card being played to final pos

                { //move the card in the card's group also used as a fail safe if something goes wrong in the animations - also in the state after this
                    Card c=fromCard;
                    Vector3? posNq=ac.RenderPos;
                    Vector3? rotNq=ac.RenderRot;
                    c.SetPosAndRot(in posNq, in rotNq);
                }

                AnimPlaySound(ac.StartSoundNum, AnimType.SwapTwoCardsInGroup, ac, true);
                someoneMoving=true;
                break;
            case 1: //moving
                ac.TraverseAmount+=_animOverallSpeedVar.Value*at.Speed*_program._fpsInverse; //_fpsInverse is delta
                if(ac.TraverseAmount<1.0f) { //we haven't reached the end yet
                    AnimTickGetCardRenderPosAndRots(animNum, i);
                    Card c=fromCard;
                    Vector3? posNq=ac.RenderPos;
                    Vector3? rotNq=ac.RenderRot;
                    c.SetPosAndRot(in posNq, in rotNq);
                } else { //ended
                    ac.TraverseState=2;
                }
                someoneMoving=true;
                break;
            case 2: //end
                // The slot reached takes the moving card's identity but keeps the slot's own
                // placement. Swapping slots 2 and 5 leaves old card 2 at slot 5's position and old
                // card 5 at slot 2's.
                ac.Show=false;
                toCard.CopyFromOtherCard(ac.FromCard, false, true, true);
                //reset position and rotation so it is ok for next anim which will use current position and rotation values.
                toCard._origPos=ac.ToCard._origPos;
                toCard._fixedPos=ac.ToCard._fixedPos;
                toCard._origRot=ac.ToCard._origRot;
                toCard._rot=ac.ToCard._rot;
                toCard.UpdateMatrix();

                AnimPlaySound(ac.EndSoundNum, AnimType.SwapTwoCardsInGroup, ac, false);
                ac.TraverseState=3; //finished - don't do anything else to this card
                someoneMoving=true;
                break;
            }
        }

        if(!someoneMoving) { //there are no cards left moving
            AnimEnd(animNum, true);
        }
    }

    /// <summary>
    /// Runs an insert. On the first tick every entry lowers its group's count: the source loses the
    /// inserted card and the to group drops to zero, as its cards are now drawn in flight. Each
    /// card is appended back as it lands, and the final step moves the inserted card from the front
    /// to its slot.
    /// </summary>
    public void AnimTickInsertCardFromGroupIntoGroup(int animNum) {
        if(animNum<0||animNum>=MAX_ANIMS) {
            Log.Error("Bad animation number "+animNum.ToString());
            return;
        }

        Anim at=_anims[animNum];

        if(at.NumCards<1) {
            Log.Error("No Cards");
            AnimEnd(animNum, true);
            return;
        }

        bool someoneMoving=false;
        int i;
        for(i=0; i<at.NumCards; i++) {
            AnimCard ac=at.Cards[i];
            CardGroup fromG=ac.FromGroup;
            CardGroup toG=ac.ToGroup;

            if(fromG==null||toG==null) {
                Log.ErrorInternalError(null);
                AnimEnd(animNum, true);
                return;
            }

            if(ac.TraverseState==0) { //begin traverse
                ac.TraverseState=1;
                ac.TraverseAmount=0.0f;

                if(fromG.GetNumCards()<1) {
                    Log.Error("Not enough cards");
                    AnimEnd(true);
                    return;
                }

                //setup move and rot variables
                ac.MoveStart=ac.FromCard._fixedPos;
                ac.MoveRotStart=ac.FromCard._rot;


                //initialise start pos and rot
                ac.RenderPos=ac.MoveStart;
                ac.RenderRot=ac.MoveRotStart;

                fromG._vars.NumCards--; //decrease from group size
                // Group data is refreshed once, for the source group of entry 0.
                if(i==0) {
                    fromG.UpdateVars(true);
                }

                //setup move and rot variables
                ac.MoveEnd=ac.ToCard._fixedPos;
                ac.MoveRotEnd=ac.ToCard._rot;
                ac.MoveLen=ac.MoveEnd-ac.MoveStart;
                ac.MoveRotLen=ac.MoveRotEnd-ac.MoveRotStart;

                ac.TraverseState=1; //first card must move first
                ac.Show=true;

                //move and draw a bit and do smaller parts of animation
                AnimTickGetCardRenderPosAndRots(animNum, i);

                if(i==0) {
                    AnimPlaySound(ac.StartSoundNum, AnimType.InsertCardFromGroupIntoGroup, ac, true);
                }

                someoneMoving=true;
            } else { //other begin states
                //add speed
                ac.TraverseAmount+=_animOverallSpeedVar.Value*ac.Speed*_program._fpsInverse;
                //end of first run
                if(ac.TraverseAmount<1.0f) { //we haven't reached the end yet
                    AnimTickGetCardRenderPosAndRots(animNum, i);
                    someoneMoving=true;
                } else if(ac.TraverseAmount<10000.0f) { //ended
                    // Travel is set to 10000 so a landed card is appended only once and ignored on
                    // later ticks.
                    ac.TraverseAmount=10000.0f;
                    ac.Show=false;

                    //copy faceup/angle values to card
                    ac.FromCard._faceUp=ac.ToCard._faceUp;

                    //add to group to reset positions to how they were/should-be
                    toG.AddCard(ac.FromCard, false, false, false);
                    // The appended card takes the placement computed for its target slot.
                    SetCardPosToAnotherCardPos(toG.GetCard(toG.GetNumCards()-1, true), ac.ToCard);

                    if(i==0) {
                        AnimPlaySound(ac.EndSoundNum, AnimType.InsertCardFromGroupIntoGroup, ac, false);
                    }
                  
                    someoneMoving=true;
                }
            }
        }

        if(!someoneMoving) { //there are no cards left moving
            //can't do this above because then top cards would shift instantaneously
            AnimCard ac=at.Cards[0];
            CardGroup toG=ac.ToGroup;
            // All cards share a speed, so they land in entry order: the inserted card first, then
            // the old cards. With toCardPos 1 the group is new, c0, c1, c2, and moving the front
            // card to slot 1 gives c0, new, c1, c2.
            if(toG!=null&&toG.GetNumCards()>0) {
                //shift each cards up one
                Card c=new Card(toG.GetCard(0), false);
                for(i=1; i<=ac.ToNum; i++) {
                    Card c2=toG.GetCard(i-1);
                    Card c3=toG.GetCard(i);
                    c2.CopyFromOtherCard(c3, false, true, true);
                }
                Card c4=toG.GetCard(ac.ToNum);
                c4.CopyFromOtherCard(c, false, true, true);
                c=null;
            }

            AnimEnd(animNum, true);
        }
    }

    /// <summary>
    /// Custom animations do nothing here but call the callbacks; only AnimEnd or AnimCancel stop
    /// them.
    /// </summary>
    public void AnimCustomAnimation(int animNum) {
        if(animNum<0||animNum>=MAX_ANIMS) {
            Log.Error("Bad animation number "+animNum.ToString());
            return;
        }

        Anim at=_anims[animNum];

        if(at.NumCards<1) {
            Log.Error("No cards");
            AnimEnd(animNum, true);
            return;
        }

        //call anim tick func
        if(at.CustomMainTickCb!=null)
            at.CustomMainTickCb(animNum);
        if(at.CustomCardTickCb!=null) {
            for(int i=0; i<at.NumCards; i++) {
                at.CustomCardTickCb(i, ref at.Cards[i]);
            }
        }
    }

    /// <summary>
    /// Derives the group frame and card pose from the travel amount t, from 0 to 1: linear for
    /// position and rotation, plus a flip about Y when the face changes and an arc in height.
    /// </summary>
    public void AnimTickGetCardRenderPosAndRots(int animNum, int animCardNum) { //gets rendering positions for that particular anim card traverse amount
        if(animNum<0||animNum>=MAX_ANIMS) {
            Log.Error("Bad animation number "+animNum.ToString());
            return;
        }

        Anim at=_anims[animNum];
        AnimCard ac=at.Cards[animCardNum];

        //overall groups
        ac.GroupRenderPos.X=ac.GroupMoveLen.X*ac.TraverseAmount+ac.GroupMoveStart.X;
        ac.GroupRenderPos.Y=ac.GroupMoveLen.Y*ac.TraverseAmount+ac.GroupMoveStart.Y;
        ac.GroupRenderPos.Z=ac.GroupMoveLen.Z*ac.TraverseAmount+ac.GroupMoveStart.Z;
        ac.GroupRenderAngle=ac.GroupAngleLen*ac.TraverseAmount+ac.GroupAngleStart;

        //move a bit
        ac.RenderPos.X=ac.MoveLen.X*ac.TraverseAmount+ac.MoveStart.X;
        // Each coordinate is start plus change times t; at t 0.25 a move from x 2 to x 6 is at x
        // 3.
        ac.RenderPos.Y=ac.MoveLen.Y*ac.TraverseAmount+ac.MoveStart.Y;
        ac.RenderRot.X=ac.MoveRotLen.X*ac.TraverseAmount+ac.MoveRotStart.X;
        ac.RenderRot.Y=ac.MoveRotLen.Y*ac.TraverseAmount+ac.MoveRotStart.Y;
        ac.RenderRot.Z=ac.MoveRotLen.Z*ac.TraverseAmount+ac.MoveRotStart.Z;

        // Realigning without a face change slides the card in a straight line, height included.
        if(at.Type==AnimType.RepositionAllCardsInGroup&&ac.FromCard._faceUp==ac.ToCard._faceUp) { //don't need the z stuff
            ac.RenderPos.Z=ac.MoveLen.Z*ac.TraverseAmount+ac.MoveStart.Z; //include for shadows
            return;
        }

        // Arc height is the vertical travel plus the extra height; with travel 0.5 and extra 3 it
        // is 3.5.
        float baseZ=ac.MoveLen.Z+_animExtraAnimHeight;

        if(at.RotateVert) {
            Log.Error("Vert rotate not supported");
        } else {
            // Face down to up turns Y from pi to 2pi (pi to 0 when reversed); face up to down
            // turns it from 0 to -pi (0 to pi when reversed). Realigning cards that flip arc twice
            // as high.
            if(ac.FromCard._faceUp==false&&ac.ToCard._faceUp==true) {
                if(at.RotateReverse) {
                    ac.RenderRot.Y=-ac.TraverseAmount*MathHelper.Pi+MathHelper.Pi;
                } else {
                    ac.RenderRot.Y=ac.TraverseAmount*MathHelper.Pi+MathHelper.Pi;
                }
                if(at.Type==AnimType.RepositionAllCardsInGroup) {
                    baseZ=baseZ*2;
                }
            } else if(ac.FromCard._faceUp==true&&ac.ToCard._faceUp==false) {
                if(at.RotateReverse) {
                    ac.RenderRot.Y=ac.TraverseAmount*MathHelper.Pi;
                } else {
                    ac.RenderRot.Y=-ac.TraverseAmount*MathHelper.Pi;
                }

                if(at.Type==AnimType.RepositionAllCardsInGroup) {
                    baseZ=baseZ*2;
                }
            } else if(ac.FromCard._faceUp==false||ac.ToCard._faceUp==false) {
                // Both faces down: a half turn is added to the interpolated Y rotation.
                ac.RenderRot.Y+=MathHelper.Pi;
            }
            // Marks the render card so DrawCardBack uses the reversed back rectangle.
            ac.RenderCard._rotateType=1;
        }

        // In an insert, the inserted card and the cards shifting up a slot arc at a fifth of the
        // height, and cards keeping their slot slide flat.
        if(at.Type==AnimType.InsertCardFromGroupIntoGroup) { //special
            if(animCardNum==0) {
                ac.RenderPos.Z=ac.MoveStart.Z+ac.MoveLen.Z*ac.TraverseAmount+(float)Math.Sin(ac.TraverseAmount*MathHelper.Pi)*baseZ*0.2f;
            } else if(animCardNum>at.Cards[0].ToNum) {
                ac.RenderPos.Z=ac.MoveStart.Z+ac.MoveLen.Z*ac.TraverseAmount+(float)Math.Sin(ac.TraverseAmount*MathHelper.Pi)*baseZ*0.2f;
            } else {
                ac.RenderPos.Z=ac.MoveStart.Z+ac.MoveLen.Z*ac.TraverseAmount;
            }
        } else {
            // The arc is a sine bump on the straight path: at t 0.5 with arc height 3.5 the card
            // is 3.5 above the straight line, and 0 at both ends.
            ac.RenderPos.Z=ac.MoveStart.Z+ac.MoveLen.Z*ac.TraverseAmount+(float)Math.Sin(ac.TraverseAmount*MathHelper.Pi)*baseZ; //arc
        }
    }

    /// <summary>
    /// Draws every slot's cards in flight; called after groups are drawn so flying cards appear on
    /// top.
    /// </summary>
    public void AnimRender() { //renders all animations - do *after* render so cards already in place are drawn first
        for(int i=0; i<MAX_ANIMS; i++) { //do render
            AnimDoRender(i);
        }
    }

    public void AnimDoRender(int animNum) {
        Anim a=_anims[animNum];
        // A slot without a render group has not passed AnimSetFinalSettings, so nothing is drawn.
        if(!a.On||a.RenderGroup==null)
            return;
        for(int i=0; i<a.NumCards; i++) {
            AnimDoRenderCard(a, in a.Cards[i]);
        }
    }

    //these funcs are also used outside animation so they are in public section
    public void AnimDoRenderCard(Anim a, in AnimCard ac) {
        // The one render group is moved to this card's group frame before drawing, so every card
        // in flight can share it.
        if(!ac.Show)
            return;

        a.RenderGroup.SetPosAndAngle(in ac.GroupRenderPos, ac.GroupRenderAngle); //use same group for all cards

        Vector3? posNq;
        Vector3? rotNq;
        // A zero X and Y scale means no scale is used and only position and rotation are applied.
        if(ac.RenderScale.X!=0.0f||ac.RenderScale.Y!=0.0f) {
            posNq=ac.RenderPos;
            rotNq=ac.RenderRot;
            Vector3? scaleNq=ac.RenderScale;
            ac.RenderCard.SetPosRotAndScale(in posNq, in rotNq, in scaleNq);
        } else {
            posNq=ac.RenderPos;
            rotNq=ac.RenderRot;
            ac.RenderCard.SetPosAndRot(in posNq, in rotNq);
        }
        RenderCard(a.RenderGroup, 0, ac.RenderCard);
    }

    /// <summary>
    /// An invalid slot number is logged and answered with whether any slot is on.
    /// </summary>
    public bool AnimIsOn(int animNum) {
        if(animNum<0||animNum>=MAX_ANIMS) {
            Log.Error("Bad animation number "+animNum.ToString());
            return AnimAreAnyAnimsOn();
        }
        return _anims[animNum].On;
    }

    public bool AnimIsOn() {
        return AnimAreAnyAnimsOn();
    }

    public bool AnimAreAnyAnimsOn() {
        for(int i=0; i<MAX_ANIMS; i++) {
            if(AnimIsOn(i))
                return true;
        }
        return false;
    }

    public bool AnimIsFinishedCBSetup(int animNum) {
        if(animNum<0||animNum>=MAX_ANIMS) {
            Log.Error("Bad animation number "+animNum.ToString());
            return false;
        }
        if(_anims[animNum].FinishedCb!=null)
            return true;
        return false;
    }

    public bool AnimIsFinishedCBSetup() { //using animSetupNum
        return AnimIsFinishedCBSetup(_animSetupNum);
    }

    public bool AnimIsPostFinishedCBSetup(int animNum) {
        if(animNum<0||animNum>=MAX_ANIMS) {
            Log.Error("Bad animation number "+animNum.ToString());
            return false;
        }
        if(_anims[animNum].PostFinishedCb!=null)
            return true;
        return false;
    }

    public bool AnimIsPostFinishedCBSetup() { //using animSetupNum
        return AnimIsPostFinishedCBSetup(_animSetupNum);
    }

    /// <summary>
    /// Stores the finished callback on a slot; with errorIfAlreadySet a callback already present is
    /// kept and false returned, with a log only if outputError is set.
    /// </summary>
    public bool AnimSetFinishedCB(int animNum, ANIM_FINISHED_CB cb, bool errorIfAlreadySet, bool outputError) {
        if(animNum<0||animNum>=MAX_ANIMS) {
            Log.Error("Bad animation number "+animNum.ToString());
            return false;
        }
        Anim at=_anims[animNum];
        if(at.FinishedCb!=null&&errorIfAlreadySet) {
            if(outputError) {
                Log.Error("Already set");
            }
            return false;
        }
        at.FinishedCb=cb;
        return true;
    }

    public bool AnimSetFinishedCB(ANIM_FINISHED_CB cb, bool errorIfAlreadySet, bool outputError) {//use animSetupNum
        return AnimSetFinishedCB(_animSetupNum, cb, errorIfAlreadySet, outputError);
    }

    /// <summary>
    /// Same rule as AnimSetFinishedCB, for the callback AnimEnd runs after the finished callback.
    /// </summary>
    public bool AnimSetPostFinishedCB(int animNum, ANIM_CB cb, bool errorIfAlreadySet, bool outputError) {
        if(animNum<0||animNum>=MAX_ANIMS) {
            Log.Error("Bad animation number "+animNum.ToString());
            return false;
        }
        Anim at=_anims[animNum];
        if(at.PostFinishedCb!=null&&errorIfAlreadySet) {
            if(outputError) {
                Log.Error("Already set");
            }
            return false;
        }
        at.PostFinishedCb=cb;
        return true;
    }

    public bool AnimSetPostFinishedCB(ANIM_CB cb, bool errorIfAlreadySet, bool outputError) {//use animSetupNum
        return AnimSetPostFinishedCB(_animSetupNum, cb, errorIfAlreadySet, outputError);
    }
#endregion //Divider anim


#region Divider
    //----decks----
    public void DecksResetVars() {
        // Clears both deck lists to default entries, whose null short names sort last in
        // DecksGetMobileDecks.
        _useFourColours=false;
        NumPhoneDecks=0;
        for(int i=0; i<CD_TOTAL_NUM_PHONE_DECKS; i++) {
            PhoneDecks[i]=new MobileDeckInfo();
        }
        NumTabletDecks=0;
        for(int i=0; i<CD_TOTAL_NUM_TABLET_DECKS; i++) {
            TabletDecks[i]=new MobileDeckInfo();
        }
        cdIncludeMobileDeckCb=null;
    }

    /// <summary>
    /// Only the counts are cleared; lists are filled later by DecksGetMobileDecks.
    /// </summary>
    public void DecksInit() { //called at end of init
        NumPhoneDecks=0;
        NumTabletDecks=0;
    }

    /// <summary>
    /// Rebuilds the phone and tablet deck lists from the source tables through the include
    /// callback, takes the long names from the language tables with the short name as fallback, and
    /// sorts each list. Returns false if either list ends empty.
    /// </summary>
    public bool DecksGetMobileDecks() {//returns true if 1 deck or more for this mobile type. Need to call after 'includeMobileDeck' CB has been setup and after all languages has been set
        //get decks
        NumPhoneDecks=0;
        for(int i=0; i<CD_TOTAL_NUM_PHONE_DECKS; i++) {
            bool isAvailable=true; //default if no call back
            // The callback both decides whether a deck is listed and sets isAvailable; without a
            // callback every deck is listed and available.
            if(cdIncludeMobileDeckCb==null||cdIncludeMobileDeckCb(_phoneDecksInfos[i], out isAvailable)==true) {
                ref MobileDeckInfo d=ref PhoneDecks[NumPhoneDecks];
                d.ShortName=_phoneDecksInfos[i].ShortName;
                d.LongName=Languages.LSE("Decks_Deck"+d.ShortName, d.ShortName, true).ToString();
                d.Set=_phoneDecksInfos[i].Set;
                d.Available=isAvailable;
                NumPhoneDecks++;
            }
        }
        if(NumPhoneDecks<=0) {
            Log.ErrorNotSetup(null);
            return false;
        }
        // The whole array is sorted, but entries with null names sort last, so the filled entries
        // stay at the front.
        Array.Sort(PhoneDecks, new Comparison<MobileDeckInfo>(DecksSortMobileDeckInfosCB)); //sort the decks

        //get decks
        NumTabletDecks=0;
        for(int i=0; i<CD_TOTAL_NUM_TABLET_DECKS; i++) {
            bool isAvailable=true; //default if no call back

            if(cdIncludeMobileDeckCb==null||cdIncludeMobileDeckCb(_tabletDecksInfos[i], out isAvailable)==true) {
                ref MobileDeckInfo d=ref TabletDecks[NumTabletDecks];
                d.ShortName=_tabletDecksInfos[i].ShortName;
                d.LongName=Languages.LSE("Decks_Deck"+d.ShortName, d.ShortName, false).ToString();
                d.Set=_tabletDecksInfos[i].Set;
                d.Available=isAvailable;
                NumTabletDecks++;
            }
        }
        if(NumTabletDecks<=0) {
            Log.ErrorNotSetup(null);
            return false;
        }
        Array.Sort(TabletDecks, new Comparison<MobileDeckInfo>(DecksSortMobileDeckInfosCB)); //sort the decks
        return true;
    }

    /// <summary>
    /// Null names sort after real names; real names use string.CompareTo, which is culture-aware.
    /// </summary>
    private int DecksSortMobileDeckInfosCB(MobileDeckInfo di1, MobileDeckInfo di2) {//sorts card deck names. Used for phone and tablet
        if(di1.ShortName==null&&di2.ShortName==null)
            return 0;
        if(di1.ShortName!=null&&di2.ShortName==null)
            return -1;
        if(di1.ShortName==null&&di2.ShortName!=null)
            return 1;
        return di1.ShortName.CompareTo(di2.ShortName);
    }

    /// <summary>
    /// The uint cast rejects negative numbers too; an out-of-range number returns a placeholder
    /// name.
    /// </summary>
    public string DecksGetDeckNameHandheld(int deckNum) {
        if(!Platform.IsPhone()) {
            Log.Error("Should not be called.");
            return "?";
        }
        if((uint)deckNum>=(uint)NumPhoneDecks) {
            return "???";
        }
        return PhoneDecks[deckNum].LongName;
    }

    public string DecksGetDeckNameTablet(int deckNum) {
        if(!Platform.IsTablet()) {
            Log.Error("Should not be called.");
            return "?";
        }
        if((uint)deckNum>=(uint)NumTabletDecks) {
            return "???";
        }
        return TabletDecks[deckNum].LongName;
    }

    /// <summary>
    /// Any mobile device that is not a phone is treated as a tablet.
    /// </summary>
    public int GetNumberOfDecksMobile() { //for Phone and Tablets
        if(!Platform.IsMobile()) {
            Log.Error("Not mobile.");
            return 0;
        }
        if(Platform.IsPhone()) {
            return NumPhoneDecks;
        } else {
            return NumTabletDecks;
        }
    }

    /// <summary>
    /// Returns true only when the setting actually changed, so callers know whether to reload deck
    /// images.
    /// </summary>
    public bool DecksSetFourColourSetting(bool useFourColours) {//returns false if haven't changed card decks setting (doesn't include getting new pics here)
        bool hasChanged=false;
        if(_useFourColours!=useFourColours) {
            hasChanged=true;
        }
        _useFourColours=useFourColours;
        return hasChanged;
    }

    public bool DecksGetFourColourSetting() {
        return _useFourColours;
    }
    #endregion //Divider decks

    #region Divider
    //----generate--------
    public void GenerateResetVars() {
        // Restores generation defaults; element parts keep their objects, while the suit and rank
        // data and the ranks-and-suits texture get new ones.
        mcgInit=false;

        mcgCardSizeOk=false;
        mcgCardGenPathOk=false;

        // Default texture size is 32 pixels square until GenerateSetCardTextureSize sets a valid
        // one.
        mcgCardW=32;
        mcgCardH=32;
        mcgReduceToHalfRes=0;
        mcgBlurLevel=0;

        mcgSettings=new GenSettings(true);

        mcgCardsNeedGeneratingFlag=false;
        mcgGenDoneWithFourColours=-1;

        mcgGenRanksAndSuitsTex=false;
        mcgRanksAndSuitsTexSize=0;

        mcgLastRanksAndSuitsCol=new ColourRGBA(-1f, -1f, -1f, -1f);

        mcgBackElemName=null;
        mcgSideElemName=null;

        mcgCardGenPath=null;
        mcgUsePathWhenLoadingCards=false;

        for(int i=0; i<4; i++) {
            mcgSuitDatas[i]=new Tga();
        }
        for(int i=0; i<4; i++) {
            mcgRankDatas[i]=new Tga();
        }

        mcgRanksAndSuitTex=new Texture(_program, null, false);
    }

    /// <summary>
    /// Must run before any element path call, since those read entries created here.
    /// </summary>
    public void GenerateInit() {
        for(int i=0; i<CG_NUM_ELEM_PARTS; i++) {
            mcgElemParts[i]=new McgElemPart();
        }
        mcgInit=true;
    }

    public bool GenerateSetSettings(GenSettings settings) {
        mcgSettings=settings;
        return true;
    }

    /// <summary>
    /// Joins path and filename with "/" and checks a file with a known image extension exists; on
    /// failure the filename is cleared. Both null clears the element and succeeds.
    /// </summary>
    public bool GenerateSetElementPathAndFilename(int elemNum, string path, string filename) { //elemNum = CG_EP_ - path is path to subdirectory
        if(elemNum<0||elemNum>=CG_NUM_ELEM_PARTS) {
            Log.Error("Invalid element num "+elemNum.ToString());
            return false;
        }
        McgElemPart l_MgcEp=mcgElemParts[elemNum];
        if(path==null&&filename==null) {
            l_MgcEp.Filename="";
            return true;
        }
        if(filename==null||filename.IsEmpty()||path==null||path.IsEmpty()) {
            l_MgcEp.Filename="";
            Log.Error("Invalid path/filename for element "+elemNum.ToString());
            return false;
        }

        // Stored without an extension; the checks try each image extension in turn.
        l_MgcEp.Filename=path+"/"+filename;
        if(GenerateCheckElementFileExists(elemNum, true)==false) {
            Log.Error("Element "+elemNum.ToString()+" does not exist <"+l_MgcEp.Filename+">");
            l_MgcEp.Filename="";
            return false;
        }

        return true;
    }

    /// <summary>
    /// Like the call above, but the filename already includes its directory.
    /// </summary>
    public bool GenerateSetElementFilename(int elemNum, string filename) { //the whole path and all in one string
        if(elemNum<0||elemNum>=CG_NUM_ELEM_PARTS) {
            Log.Error("Invalid element num "+elemNum.ToString());
            return false;
        }
        McgElemPart l_MgcEp=mcgElemParts[elemNum];

        if(filename==null||filename.IsEmpty()) {
            l_MgcEp.Filename="";
            Log.Error("Invalid filename for element "+elemNum.ToString());
            return false;
        }

        l_MgcEp.Filename=filename;
        if(GenerateCheckElementFileExists(elemNum, true)==false) {
            Log.Error("Element "+elemNum.ToString()+" does not exist <"+l_MgcEp.Filename+">");
            l_MgcEp.Filename="";
            return false;
        }

        return true;
    }

    /// <summary>
    /// Points the eight front elements at fixed names in one directory. Returns -1 for a bad or
    /// absent directory, 0 if any element file was not found, and 1 if all were found.
    /// </summary>
    public sbyte GenerateSetFrontElementsPath(string path, bool showElementErrors) { //use default filenames. Set showError false if you don't want this to output an error for each elements that don't exist
        const sbyte NUM_ITEMS=8;
        sbyte result=1;

        // All front elements are cleared first, so a failed call leaves none of them set.
        for(int i=CG_EP_SHAPE; i<=CG_EP_JACKS; i++) {
            mcgElemParts[i].Filename="";
        }

        if(path==null||path.IsEmpty()) {
            Log.Error("Invalid Path");
            return -1;
        }

        if(File.DirectoryExists(path, false)==false) {
            Log.Error("Directory not found <"+path+">");
            return -1;
        }

        string[] names=new string[NUM_ITEMS];
        names[0]="Shape";
        names[1]="Base";
        names[2]="Suits";
        names[3]="Ranks";
        names[4]="Aces";
        names[5]="Kings";
        names[6]="Queens";
        names[7]="Jacks";

        int itemsOk=0;
        for(int i=CG_EP_SHAPE; i<=CG_EP_JACKS; i++) {
            McgElemPart l_MgcEp=mcgElemParts[i];
            // The name table is indexed by element number, which works because the front elements
            // are numbered from 0.
            l_MgcEp.Filename=path+"/"+names[i];
            if(GenerateCheckElementFileExists(i, showElementErrors)==true) {
                itemsOk++;
            } else {
                result=0;
                l_MgcEp.Filename="";
            }
        }

        return result;
    }

    /// <summary>
    /// Points the back, back overlay and side elements at fixed names in one directory; the overlay
    /// may be absent, the others are required.
    /// </summary>
    public bool GenerateSetBackElementsPath(string path) { //use default filenames
        const sbyte NUM_ITEMS=3;

        for(int i=CG_EP_BACK; i<=CG_EP_SIDE; i++) {
            mcgElemParts[i].Filename="";
        }

        if(path==null||path.IsEmpty()) {
            Log.Error("Invalid Path");
            return false;
        }

        if(File.DirectoryExists(path, false)==false) {
            Log.Error("Directory not found <"+path+">");
            return false;
        }

        string[] names=new string[NUM_ITEMS];
        names[0]="Back";
        names[1]="Back Overlay";
        names[2]="Side";
        // Stops at the first missing required part and returns false; a missing overlay is only
        // cleared.
        for(int i=CG_EP_BACK; i<=CG_EP_SIDE; i++) {
            McgElemPart l_MgcEp=mcgElemParts[i];
            // Back elements start at CG_EP_BACK, so the name index is the element number minus
            // that.
            l_MgcEp.Filename=path+"/"+names[i-CG_EP_BACK];

            if(GenerateCheckElementFileExists(i, true)==false) {
                if(i!=CG_EP_BACK_OVERLAY) { //this one doesn't have to exist, the rest are needed to exist
                    Log.Error("Element "+i.ToString()+" does not exist <"+l_MgcEp.Filename+">");
                }
                l_MgcEp.Filename="";
                if(i!=CG_EP_BACK_OVERLAY)
                    return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Looks for the element's file under each known image extension, in lower case, upper case and
    /// capitalised forms. The aces element counts as found without a file when no ace pictures are
    /// used.
    /// </summary>
    public bool GenerateCheckElementFileExists(int elemNum, bool showError) {
        McgElemPart l_MgcEp=mcgElemParts[elemNum];

        if(elemNum==CG_EP_ACES&&mcgSettings.NumAcesPics==0) { //ignore ace pips - doesn't need file - return ok
            return true;
        }

        if(l_MgcEp.Filename.IsEmpty()) {
            if(showError) {
                Log.Error("Element "+elemNum.ToString()+" - no filename");
            }
            return false;
        }

        // Extensions are tried in a fixed order, and the first file found wins.
        if(File.Exists(l_MgcEp.Filename+".png", false))
            return true;
        if(File.Exists(l_MgcEp.Filename+".tga", false))
            return true;
        if(File.Exists(l_MgcEp.Filename+".jpg", false))
            return true;
        if(File.Exists(l_MgcEp.Filename+".bmp", false))
            return true;
        if(File.Exists(l_MgcEp.Filename+".gif", false))
            return true;

        //capitals are also needed
        if(File.Exists(l_MgcEp.Filename+".PNG", false))
            return true;
        if(File.Exists(l_MgcEp.Filename+".TGA", false))
            return true;
        if(File.Exists(l_MgcEp.Filename+".JPG", false))
            return true;
        if(File.Exists(l_MgcEp.Filename+".BMP", false))
            return true;
        if(File.Exists(l_MgcEp.Filename+".GIF", false))
            return true;

        //capitals 2
        if(File.Exists(l_MgcEp.Filename+".Png", false))
            return true;
        if(File.Exists(l_MgcEp.Filename+".Tga", false))
            return true;
        if(File.Exists(l_MgcEp.Filename+".Jpg", false))
            return true;
        if(File.Exists(l_MgcEp.Filename+".Bmp", false))
            return true;
        if(File.Exists(l_MgcEp.Filename+".Gif", false))
            return true;

        if(showError) {
            Log.Error("Part "+elemNum.ToString()+" : file not found <"+l_MgcEp.Filename+">");
        }
        return false;
    }

    /// <summary>
    /// Returns the element's name with the first extension found, or null when none is found or
    /// when aces need no file.
    /// </summary>
    public string GenerateGetElementFilename(int elemNum, bool showError) { //returns name with the suffix so we know what we need to load
        if(elemNum<0||elemNum>=CG_NUM_ELEM_PARTS) {
            Log.Error("Invalid element num "+elemNum.ToString());
            return null;
        }
        McgElemPart l_MgcEp=mcgElemParts[elemNum];

        if(elemNum==CG_EP_ACES&&mcgSettings.NumAcesPics==0) { //support no ace pips (only center pip) - doesn't need file
            return null;
        }

        if(l_MgcEp.Filename.IsEmpty()) {
            if(showError) {
                Log.Error("Element "+elemNum.ToString()+" - no filename");
            }
            return null;
        }

        if(File.Exists(l_MgcEp.Filename+".png", false))
            return l_MgcEp.Filename+".png";
        if(File.Exists(l_MgcEp.Filename+".tga", false))
            return l_MgcEp.Filename+".tga";
        if(File.Exists(l_MgcEp.Filename+".jpg", false))
            return l_MgcEp.Filename+".jpg";
        if(File.Exists(l_MgcEp.Filename+".bmp", false))
            return l_MgcEp.Filename+".bmp";
        if(File.Exists(l_MgcEp.Filename+".gif", false))
            return l_MgcEp.Filename+".gif";

        //capital
        if(File.Exists(l_MgcEp.Filename+".PNG", false))
            return l_MgcEp.Filename+".PNG";
        if(File.Exists(l_MgcEp.Filename+".TGA", false))
            return l_MgcEp.Filename+".TGA";
        if(File.Exists(l_MgcEp.Filename+".JPG", false))
            return l_MgcEp.Filename+".JPG";
        if(File.Exists(l_MgcEp.Filename+".BMP", false))
            return l_MgcEp.Filename+".BMP";
        if(File.Exists(l_MgcEp.Filename+".GIF", false))
            return l_MgcEp.Filename+".GIF";

        //capital 2
        if(File.Exists(l_MgcEp.Filename+".Png", false))
            return l_MgcEp.Filename+".Png";
        if(File.Exists(l_MgcEp.Filename+".Tga", false))
            return l_MgcEp.Filename+".Tga";
        if(File.Exists(l_MgcEp.Filename+".Jpg", false))
            return l_MgcEp.Filename+".Jpg";
        if(File.Exists(l_MgcEp.Filename+".Bmp", false))
            return l_MgcEp.Filename+".Bmp";
        if(File.Exists(l_MgcEp.Filename+".Gif", false))
            return l_MgcEp.Filename+".Gif";

        if(showError) {
            Log.Error("Part "+elemNum.ToString()+" : file not found <"+l_MgcEp.Filename+">");
        }
        return null;
    }

    /// <summary>
    /// Only square power-of-two sizes from 32 to 1024 are accepted; any other size leaves the size
    /// marked not ok.
    /// </summary>
    public bool GenerateSetCardTextureSize(int cardTextureSize, sbyte reduceToHalfRes, int blurLevel) {
        mcgCardSizeOk=false;

        switch(cardTextureSize) {//These are just widths - heights must be the same due to maths in generating code
        case 32:
        case 64:
        case 128:
        case 256:
        case 512:
        case 1024:
            mcgCardW=cardTextureSize;
            mcgCardH=cardTextureSize;
            mcgReduceToHalfRes=reduceToHalfRes;
            mcgBlurLevel=blurLevel;
            mcgCardSizeOk=true;
            return true;
        }

        Log.Error("Size not ok ("+cardTextureSize.ToString()+")");
        return false;
    }

    /// <summary>
    /// Sets and checks the output directory: base path plus "/" plus name, or "./" plus name when
    /// the base is empty. The directory may be created when asked, and the path is marked ok only
    /// at the end.
    /// </summary>
    public bool GenerateSetGeneratedCardsPath(string path, string name, bool createDirIfNeeded, bool usePathWhenLoadingCards) {
        mcgCardGenPathOk=false;
        if(path==null||name==null||name.Length<1) {
            Log.Error("Invalid Path");
            return false;
        }
        mcgUsePathWhenLoadingCards=usePathWhenLoadingCards;

        if(path.HasContent()) {
            mcgCardGenPath=path+"/"+name;
        } else {
            mcgCardGenPath="./"+name;
        }

        if(File.DirectoryExists(mcgCardGenPath, false)==false) {
            if(createDirIfNeeded) {
                if(File.CreateDirectory(mcgCardGenPath, true)==false) {
                    Log.Error("Could create directory <"+mcgCardGenPath+">");
                    return false;
                }
            } else {
                Log.Error("Directory not found <"+mcgCardGenPath+">");
                return false;
            }
        }
        mcgCardGenPathOk=true;
        return true;
    }

    public string GenerateGetGeneratedCardsPath() { //returns path used for writing and loading cards - NULL if not set
        return mcgCardGenPath;
    }

    public void GenerateWantRankAndSuitsTexAlso(bool wantRanksAndSuits, int texSize) {
        mcgGenRanksAndSuitsTex=wantRanksAndSuits; //this is for buttons which might want to show a rank and or suit
        mcgRanksAndSuitsTexSize=texSize;
    }

    public void SetCardsNeedGeneratingFlag() { //Call whenever you want the cards to always generate, even if they have already been generated
        mcgCardsNeedGeneratingFlag=true;
    }

    /// <summary>
    /// Cards need generating when the flag is set, the ranks-and-suits file is wanted but absent,
    /// any per-card file is absent, the last file checked cannot be loaded, or its size differs
    /// from the expected size.
    /// </summary>
    public bool GenerateDoCardsNeedGenerating() {
        if(mcgCardsNeedGeneratingFlag)
            return true;
        string filenameToAdd=null;

        //check individual suit and ranks saved cards
        if(mcgGenRanksAndSuitsTex) {
            filenameToAdd=mcgCardGenPath+"/"+CG_RANKS_AND_SUITS_FILENAME;
            if(File.Exists(filenameToAdd, false)==false) {
                return true;
            }
        }

        Tga l_Td;
        // Each name comes from GetCardFilenameLetters plus ".tga"; the first absent file returns
        // true at once.
        for(int i=(int)Suit.Hearts; i<=(int)Suit.Clubs; i++) {
            for(int j=(int)Rank.AceLow; j<LETTER_TEXMOD_K; j++) {
                filenameToAdd=mcgCardGenPath+"/"+GetCardFilenameLetters((Suit)i, (Rank)j)+".tga";
                if(File.Exists(filenameToAdd, false)==false) {
                    return true;//doesn't exist - need to generate
                }
            }
        }

        l_Td=new Tga();
        // After the loop, filenameToAdd holds the last name checked, and that file serves as the
        // size sample.
        if(l_Td.LoadFromFile(filenameToAdd, true)==false) { //got a filename that exists but can't load it for some reason, so recreate
            return true;
        }

        //check card size has changed
        if(mcgReduceToHalfRes==2) {
            if(l_Td.Width!=mcgCardW/4||l_Td.Height!=mcgCardH/4) {
                l_Td.Destroy();
                return true;
            }
        } else if(mcgReduceToHalfRes==1) {
            if(l_Td.Width!=mcgCardW/2||l_Td.Height!=mcgCardH/2) {
                l_Td.Destroy();
                return true;
            }
        } else {
            if(l_Td.Width!=mcgCardW||l_Td.Height!=mcgCardH) {
                l_Td.Destroy();
                return true;
            }
        }

        l_Td.Destroy();
        return false;
    }

    /// <summary>
    /// Tries each extension in the listed order and returns the first existing name with its file
    /// type; an empty name or no match gives null and Unknown.
    /// </summary>
    private string GetPartFilename(string filename, bool showErrorIfNotfound, out Texture.FileExt ext) {
        if(filename.IsEmpty()) {
            ext=Texture.FileExt.Unknown;
            return null;
        }

        string[] suffixes={ ".png", ".Png", ".PNG", ".jpg", ".Jpg", ".JPG", ".tga", ".Tga", ".TGA", ".bmp", ".Bmp", ".BMP", ".gif", ".Gif", ".GIF" };
        // Parallel to suffixes: entry i is the file type for suffix i.
        Texture.FileExt[] types={ Texture.FileExt.Png, Texture.FileExt.Png, Texture.FileExt.Png, Texture.FileExt.Jpg, Texture.FileExt.Jpg, Texture.FileExt.Jpg,
            Texture.FileExt.Tga, Texture.FileExt.Tga, Texture.FileExt.Tga, Texture.FileExt.Bmp, Texture.FileExt.Bmp, Texture.FileExt.Bmp,
            Texture.FileExt.Gif, Texture.FileExt.Gif, Texture.FileExt.Gif };
        for(int i=0; i<suffixes.Length; i++) {
            string l_FilenameResult=filename+suffixes[i];
            if(File.Exists(l_FilenameResult, false)) {
                ext=types[i];
                return l_FilenameResult;
            }
        }

        if(showErrorIfNotfound)
            Log.Error("No part filename found for: "+filename);
        ext=Texture.FileExt.Unknown;
        return null;
    }

    public bool GenerateCreateRanksAndSuitsTexture() {
        Log.ErrorNotImplemented(null);
        return false;
    }

    public void GenerateSetRanksAndSuitsTextureColour(float r, float g, float b, float a) {
        Log.ErrorNotImplemented(null);
    }

    public void GenerateDrawRanksAndSuitsTexturePartPure(int suit, int rank, float x, float y, float w, float h, bool useSuitCols) {
        Log.ErrorNotImplemented(null);
    }

    public void GenerateDrawRanksAndSuitsTexturePartPure(int suit, int rank, float x, float y, float w, float h) {
        Log.ErrorNotImplemented(null);
    }

    public void GenerateDestroyRanksAndSuitsTexture() {
        // The texture object is kept so it can be loaded again later.
        mcgRanksAndSuitTex.Destroy(); //don't delete it just destroy it, in case it is re-created later on
    }

    /// <summary>
    /// Frees loaded element data and resets each element's size and loaded flag; filenames are kept
    /// for the next generation.
    /// </summary>
    public void GenerateCleanupAfterGenerating() { //cleanup
        for(int i=CG_EP_SHAPE; i<CG_NUM_ELEM_PARTS; i++) {
            McgElemPart l_MgcEp=mcgElemParts[i];
            if(l_MgcEp.IsLoaded) {
                l_MgcEp.TgaData.Destroy();
            }
            l_MgcEp.W=0;
            l_MgcEp.H=0;
            l_MgcEp.IsLoaded=false;
        }
        for(int i=0; i<4; i++) {
            mcgSuitDatas[i].Destroy();
        }
        for(int i=0; i<4; i++) {
            mcgRankDatas[i].Destroy();
        }
    }

    /// <summary>
    /// Deletes every file listed in the output directory, then the directory; does nothing unless
    /// the path was set successfully.
    /// </summary>
    public bool GenerateDeleteGeneratedFilesAndDirectory() { //deletes generated files and the directory
        if(mcgCardGenPathOk==false||mcgCardGenPath.IsEmpty())
            return false;

        DirList l_DirList=new DirList();
        if(l_DirList.OpenDir(mcgCardGenPath, null, true)==false) {
            return false;
        }

        if(l_DirList.PrepareToGetFilenamesInDir()==false) {
            l_DirList.CloseDir();
            return false;
        }

        string l_Filename=null;
        // Listing ends on the first null or empty name.
        do {
            l_Filename=l_DirList.GetNextFilenameInDir();
            if(l_Filename!=null&&l_Filename.HasContent()) {
                File.Delete(l_DirList.GetFilenameWithPath(l_Filename), true);
            }
        } while(l_Filename!=null&&l_Filename.HasContent());

        l_DirList.CleanupAfterGettingFilenamesInDir();
        l_DirList.CloseDir();
        File.DeleteDirectory(mcgCardGenPath);
        return true;
    }
    #endregion //Divider generated cards


    #region Divider
    //-----models------
    public void ModelsResetVars() {
        // Model dimensions and multiplier default to 1; the filename callbacks are cleared, so
        // models and textures cannot load until they are set again.
        _cardModelW=1;
        _cardModelH=1;
        _cardModelD=1;
        _cardModelMult=1;

        _pathFilenameCb=null;
        _xfileFilenameCb=null;
        _textureFilenameCb=null;

        _extStr=".bmp"; //bmp texture ext in folder
        _cardOneTexForAll=false;
    }

    public void Use3dModels(bool use_3dModels) {
        _use_3dModels=use_3dModels;
    }

    /// <summary>
    /// Splits a face number into suit and rank: the suit is the number divided by 14 and the rank
    /// is the remainder. 41 gives suit 2, rank 13; 42 gives remainder 0, which is not mapped.
    /// </summary>
    public bool CardsGetSuitAndRankFromNumber(int renderNum, out Suit suit, out Rank rank) {
        int su, ra;
        if(renderNum<0||renderNum>=NUM_CARD_FACE_TEX_MODS) {
            Log.Error("Invalid render num "+renderNum.ToString()+"]");
            suit=Suit.Unset;
            rank=Rank.Unset;
            return false;
        }

        su=renderNum/14; //suit
        ra=renderNum-(su*14); //rank
        if(ra<1) { //not mapped
            suit=Suit.Unset;
            rank=Rank.Unset;
            return false;
        }
        suit=(Suit)su;
        rank=(Rank)ra;
        return true;
    }

    //gets the texture number for a suit and rank
    public static short GetNumberFromSuitAndRank(Suit suit, Rank rank) {
        // Suit must be 0 to 3 and rank 1 to 14.
        if((int)suit<0||(int)suit>=4||(int)rank<1||(int)rank>=14+1) {
            Log.Error("Invalid suit/rank ["+suit.ToString()+"/"+rank.ToString()+"]");
            return -1;
        }
        if(rank==Rank.AceHigh) {
            rank=Rank.AceLow; //Ace high merges with Ace
        }
        // AceHigh shares AceLow's slot, so both aces use one texture. Suit 1 with rank 12 gives
        // 26; suit 3 with AceHigh gives 43.
        return (short)( (short)suit * 14 + (short)rank);
    }

    /// <summary>
    /// Caller-supplied callbacks that name model directories, model files and texture files;
    /// loading fails with a log while the needed one is null.
    /// </summary>
    internal PATH_FILENAME_CB _pathFilenameCb;
    internal XFILE_FILENAME_CB _xfileFilenameCb;
    public TEXTURE_FILENAME_CB _textureFilenameCb;

    public void SetPathFilenameCB(PATH_FILENAME_CB cb) {
        _pathFilenameCb=cb;
    }

    public void SetXfileFilenameCB(XFILE_FILENAME_CB cb) {
        _xfileFilenameCb=cb;
    }

    public void SetTextureFilenameCB(TEXTURE_FILENAME_CB cb) {
        _textureFilenameCb=cb;
    }

    /// <summary>
    /// Switches card textures to .tga files with alpha taken from the file.
    /// </summary>
    public void SetFileTypesToTgas() {
        _extStr=".tga";
        _useAlpha=true;
        _alphaType=Texture.AlphaType.FromFileOrFull;
    }

    /// <summary>
    /// Only positive values replace the current ones.
    /// </summary>
    public void SetCardModelDimensionsForLoading(float w, float h, float d, float mult) {
        if(w>0)
            _cardModelW=w;
        if(h>0)
            _cardModelH=h;
        if(d>0)
            _cardModelD=d;
        if(mult>0)
            _cardModelMult=mult;
    }

    /// <summary>
    /// Loads one sheet holding every face and records each face's rectangle in it. The sheet is
    /// laid out 13 cards per suit in suit order, read left to right and top to bottom; faces are
    /// drawn from the sheet from then on.
    /// </summary>
    public bool LoadCardFacesFromTexture(int singleCardWidth, int singleCardHeight, string filename) { //loads 1 big texture with all cards
        if(singleCardWidth<=0||singleCardHeight<=0)
            return false;

        _cardOneTexForAll=true;
        _cardsAllTex.Destroy();
        if(_cardsAllTex.Load(filename, true, Texture.AlphaType.FromFile)==false) {
            Log.Error("Could not load file: "+filename);
            return false;
        }

        SetupCardTexture(_cardsAllTex, false, false);

        // Columns and rows that fit the sheet; a sheet smaller than one card fails.
        int col=_cardsAllTex.GetWidth()/singleCardWidth;
        int row=_cardsAllTex.GetHeight()/singleCardHeight;
        if(col<=0||row<=0) {
            Log.Error("Invalid picture or parameters");
            return false;
        }

        for(int i=0; i<NUM_CARD_FACE_TEX_MODS; i++) {
            if(CardsGetSuitAndRankFromNumber(i, out Suit suit, out Rank rank)) {
                int id=GetNumberFromSuitAndRank(suit, rank);
                if(id<0) {
                    Log.Error("Could not get mod tex num for ["+suit.ToString()+", "+rank.ToString()+"]");
                    return false;
                }

                // The sheet index uses 13 per suit, unlike the face number's 14. With 13 columns,
                // suit 2 rank 3 is index 28, at column 2 and row 2, while its face number is 31.
                int texNum=(int)suit*LETTER_TEXMOD_K+((int)rank-1);
                int tcCol=texNum%col;
                int tcRow=texNum/col;
                float du=(float)singleCardWidth/_cardsAllTex.GetWidth();
                float dv=(float)singleCardHeight/_cardsAllTex.GetHeight();
                _cardFaceTcs[id].TU1=tcCol*du;
                _cardFaceTcs[id].TV1=tcRow*dv;
                _cardFaceTcs[id].TU2=_cardFaceTcs[id].TU1+du;
                _cardFaceTcs[id].TV2=_cardFaceTcs[id].TV1+dv;
            }
        }
        return true;
    }

    /// <summary>
    /// A negative face number from a failed lookup draws with the coordinates already set.
    /// </summary>
    public void UpdateCardTextureCoordinatesForOneTexForAllCards(int faceTexModNum) {
        if(faceTexModNum<0) //if error
            return;

        _cardsAllTex.SetTexCoords(in _cardFaceTcs[faceTexModNum]);
    }

    /// <summary>
    /// Loads the back texture with fallbacks: the custom file if it differs from the normal one and
    /// exists, else the normal file, else the fallback file. A load that fails moves on to the next
    /// in that order.
    /// </summary>
    public bool LoadCardBack() {
        Log.Assert(_program!=null, "No program");
        if(!_use_3dModels) {
            if(_textureFilenameCb==null) {
                Log.Error("Texture filename CB not setup");
                return false;
            }

            string cfi=_textureFilenameCb(_program, this, TextureFilenameType.CardBack, true);
            string cfin=_textureFilenameCb(_program, this, TextureFilenameType.CardBack, false);
            if(cfin==null) {
                Log.Error("No texture filename (normal)");
                return false;
            }
            // A custom name equal to the normal name is dropped so the normal file is not tried
            // twice.
            if(cfi==cfin)
                cfi=null;

            string fbcfin=_textureFilenameCb(_program, this, TextureFilenameType.FallbackCardBack, false);
            if(fbcfin==null) {
                Log.Error("No texture filename (fallback)");
                return false;
            }

            _cardBackTexture.Destroy();

            string rcfi=cfi;//real image filename
            // Existence checks pick the first file to try; loading is checked separately below.
            if(rcfi==null||File.Exists(rcfi, false)==false) {
                if(rcfi!=null)
                    Log.Error("Custom file does not exist - using normal.");
                rcfi=cfin;
            }

            if(File.Exists(rcfi, false)==false) {
                Log.Error("Normal texture does not exist - using fallback");
                rcfi=fbcfin;
            }

            _cardBackTexture.Load(rcfi, _useAlpha, _alphaType);
            // A custom file that failed to load is replaced by the normal one, and a failed normal
            // load by the fallback.
            if(!_cardBackTexture.IsOk()&&rcfi==cfi) { //try normal this time
                Log.Error("Could not load custom texture - trying normal");
                rcfi=cfin;
                _cardBackTexture.Load(rcfi, _useAlpha, _alphaType);
            }
            if(!_cardBackTexture.IsOk()&&rcfi!=fbcfin) { //try fallback this time
                Log.Error("Could not load normal texture - trying fallback");
                rcfi=fbcfin;
                _cardBackTexture.Load(rcfi, _useAlpha, _alphaType);
            }
            if(!_cardBackTexture.IsOk()) {
                Log.Error("Could not load texture");
                return false;
            }
            SetupCardTexture(_cardBackTexture, true, false);
        }
        return true;
    }

    /// <summary>
    /// Loads the shadow texture named by the callback; an empty name returns false without logging.
    /// </summary>
    public bool LoadCardShadow() { //in card games we have a shadow image
        if(!_use_3dModels) {
            if(_textureFilenameCb==null) {
                Log.Error("Texture filename CB not setup");
                return false;
            }

            string sfn=_textureFilenameCb(_program, this, TextureFilenameType.CardShadow, false);
            // No shadow name means no shadow, which callers treat as normal.
            if(sfn.IsEmpty())
                return false;//no error - just don't load

            _cardShadowTexture.Destroy();
            if(_cardShadowTexture.Load(sfn, _useAlpha, _alphaType)==false) {
                Log.Error("Could not load card shadow texture");
                return false;
            }
            SetupCardTexture(_cardShadowTexture, true, false);
        }
        return true;
    }

    /// <summary>
    /// Loads the texture holding every card-space picture; not available when 3D models are used.
    /// </summary>
    public bool LoadCardSpaces() { //image that will be placed under other pictures for the card spaces
        if(_use_3dModels)
            return false; //not available
        if(_textureFilenameCb==null) {
            Log.Error("Texture filename CB not setup");
            return false;
        }

        string cfi=_textureFilenameCb(_program, this, TextureFilenameType.CardSpaces, false);
        if(cfi==null) {
            Log.Error("No texture filename");
            return false;
        }

        _cardSpacesTexture.Destroy();
        if(_cardSpacesTexture.Load(cfi, _useAlpha, _alphaType)==false) {
            Log.Error("Could not load texture");
            return false;
        }

        SetupCardTexture(_cardSpacesTexture, true, false);
        return true;
    }
  
    /// <summary>
    /// A 4 by 4 grid of quarter cells indexed by CardSpaceType: Ace to Four on the top row, Five to
    /// Eight, then Nine to Queen, then King, Blank, Custom1 and Custom2 on the bottom row.
    /// </summary>
    private readonly TexCoords[] _cardSpacesTcs=new TexCoords[] { //positioned according to CardSpaceType
        new TexCoords(0.25f, 0.75f, 0.5f, 1),  //Blank (has extra space in texture for potential button icons)
        new TexCoords(0, 0, 0.25f, 0.25f),     //Ace
        new TexCoords(0.25f, 0, 0.5f, 0.25f),  //Two
        new TexCoords(0.5f, 0, 0.75f, 0.25f),  //Three
        new TexCoords(0.75f, 0, 1, 0.25f),     //Four
        new TexCoords(0, 0.25f, 0.25f, 0.5f),  //Five
        new TexCoords(0.25f, 0.25f, 0.5f, 0.5f),  //Six
        new TexCoords(0.5f, 0.25f, 0.75f, 0.5f),  //Seven
        new TexCoords(0.75f, 0.25f, 1, 0.5f),  //Eight
        new TexCoords(0, 0.5f, 0.25f, 0.75f),  //Nine
        new TexCoords(0.25f, 0.5f, 0.5f, 0.75f),  //Ten
        new TexCoords(0.5f, 0.5f, 0.75f, 0.75f),  //Jack
        new TexCoords(0.75f, 0.5f, 1, 0.75f),  //Queen
        new TexCoords(0, 0.75f, 0.25f, 1),     //King
        new TexCoords(0.5f, 0.75f, 0.75f, 1),  //Custom1
        new TexCoords(0.75f, 0.75f, 1, 1),     //Custom2
    };

    public bool LoadShadow(int texW, int texH) {
        bool useShadows=_useShadows;
        if(useShadows==false)
            return true;
        return true;
    }

    /// <summary>
    /// Loads the deck side model with the given scales in place of the model dimensions, restoring
    /// the old dimensions on both success and failure. Negative scales keep the current dimension.
    /// </summary>
    public bool LoadDeckSide(float xScale, float yScale, float zScale) { //loads the side model of the deck
        float oldW=_cardModelW; //override card dimensions
        float oldH=_cardModelH;
        float oldD=_cardModelD;

        if(xScale>=0)
            _cardModelW=xScale;
        if(yScale>=0)
            _cardModelH=yScale;
        if(zScale>=0)
            _cardModelD=zScale;

        _deckSideModel=LoadModel(XFileType.DeckSide);
        if(_deckSideModel==null) {
            _cardModelW=oldW;
            _cardModelH=oldH;
            _cardModelD=oldD;
            Log.Error("Could not load deck side");
            return false;
        }

        _cardModelW=oldW;
        _cardModelH=oldH;
        _cardModelD=oldD;
        return true;
    }
   
    /// <summary>
    /// Loads one model through the path and filename callbacks, scaled by the multiplier times each
    /// model dimension; with multiplier 2 and width 0.5 the X scale is 1.
    /// </summary>
    public XFile LoadModel(XFileType xfileType) { //loads model
        PathType p;

        if(_pathFilenameCb==null||_xfileFilenameCb==null) {
            Log.Error("No path or xFile filename callback specified");
            return null;
        }

        if(xfileType==XFileType.CardFace) {
            p=PathType.CardFaceXfile;
        } else if(xfileType==XFileType.CardBack) {
            p=PathType.CardBackXfile;
        } else if(xfileType==XFileType.CardSpace) {
            p=PathType.CardSpaceXfile;
        } else if(xfileType==XFileType.DeckSide) {
            p=PathType.DeckSideXfile;
        } else {
            Log.Error("Unknown xFile type ["+xfileType.ToString()+"]");
            return null;
        }

        XFile.Convert c=new XFile.Convert();
        // Normals are flipped on all three axes during loading.
        c.FlipNormals=new BVector3d() { X=true, Y=true, Z=true };

        XFile l_XFile=new XFile(_program);
        // MaterialOverwrite is passed so textures named inside the model file can be replaced.
        if(!l_XFile.LoadFromFile(_pathFilenameCb(p), _xfileFilenameCb(xfileType), new Vector3(_cardModelMult*_cardModelW, _cardModelMult*_cardModelH, _cardModelMult*_cardModelD), c, false, Texture.AlphaType.FromFileOrFull, MaterialOverwrite)) {
            return null;
        }
        return l_XFile;
    }

    /// <summary>
    /// Resizes every loaded card texture to the current card size without reloading; the shadow
    /// only if loaded and the card spaces only on mobile.
    /// </summary>
    public void UpdateAllCardTextures() {
        for(int i=0; i<NUM_CARD_FACE_TEX_MODS; i++) {
            SetupCardTexture(_cardFaceTextures[i], false, true);
        }
        SetupCardTexture(_cardsAllTex, false, true);
        for(int i=0; i<NUM_LETTER_TEX_MODS; i++) {
            SetupCardTexture(_letterTextures[i], false, true);
        }
        SetupCardTexture(_cardBackTexture, true, true);
        if(_cardShadowTexture.IsOk()) {
            SetupCardTexture(_cardShadowTexture, true, true);
        }
        // Card spaces are drawn from a texture only on mobile.
        if(Platform.IsMobile()) {
            SetupCardTexture(_cardSpacesTexture, false, true);
        }
    }

    /// <summary>
    /// Sizes a texture quad to the current card, centred on the origin. Desktop backs have both
    /// corners swapped, turning the image a half turn; sizeOnly skips the normal change.
    /// </summary>
    public void SetupCardTexture(Texture tex, bool isBack, bool sizeOnly) { //flips texture for desktop too
        if(tex==null||!tex.IsOk())
            return;

        Vector3 tl=new Vector3();
        Vector3 br=new Vector3();
        float w=GetCardWidth()/2; //can have different sizes to cards - they will be made to match
        float h=GetCardHeight()/2;
        // Half sizes: a card of width 2 spans x from -1 to 1.
        if(Platform.IsDesktop()&&isBack) {
            tl=new Vector3(w, -h, 0);
            br=new Vector3(-w, h, 0);
        } else {
            tl=new Vector3(-w, h, 0);
            br=new Vector3(w, -h, 0);
        }

        // The normal is set only on a full setup, not on a resize.
        if(!sizeOnly) {
            if(Platform.IsDesktop()) { //for some reason it shows the wrong side, so flip it
                Vector3 norm=new Vector3(0, 0, -1);
                tex.SetNormal(in norm);
            }
        }
        tex.SetPosition3D(Texture.Axis.XY, in tl, in br);
    }

    /// <summary>
    /// Builds the short card name as rank letter then suit letter, so Queen of Spades is "qs". Rank
    /// Zero gives "ba" and Unset gives "ds", and both aces give "a".
    /// </summary>
    public string GetCardFilenameLetters(Suit suit, Rank rank) {
        if(rank==Rank.Zero) //back
            return "ba";
        if(rank==Rank.Unset) //deck side
            return "ds";

        string su=null;
        switch(suit) {
        case Suit.Hearts: su="h"; break;
        case Suit.Spades: su="s"; break;
        case Suit.Diamonds: su="d"; break;
        case Suit.Clubs: su="c"; break;
        default:
            Log.Error("Invalid suit specified");
            su="?";
            break;
        }

        string ra=null;
        switch(rank) {
        case Rank.AceLow: ra="a"; break;
        case Rank.Two: ra="2"; break;
        case Rank.Three: ra="3"; break;
        case Rank.Four: ra="4"; break;
        case Rank.Five: ra="5"; break;
        case Rank.Six: ra="6"; break;
        case Rank.Seven: ra="7"; break;
        case Rank.Eight: ra="8"; break;
        case Rank.Nine: ra="9"; break;
        case Rank.Ten: ra="t"; break;
        case Rank.Jack: ra="j"; break;
        case Rank.Queen: ra="q"; break;
        case Rank.King: ra="k"; break;
        case Rank.AceHigh: ra="a"; break;
        default:
            Log.Error("Invalid rank specified");
            ra="?";
            break;
        }

        return ra+su;
    }

    public XFile GetDeckSideModel() {
        return _deckSideModel;
    }

    /// <summary>
    /// Releases models first, then textures; the objects stay allocated for later loads.
    /// </summary>
    public void ReleaseAll() { //textures, models and shadows
        ReleaseCardModels();
        ReleaseCardTextures();
    }

    public void ReleaseCardModels() {
        if(_deckSideModel!=null) {
            _deckSideModel.Destroy();
        }
    }

    public void ReleaseCardTextures() {
        for(int i=0; i<NUM_CARD_FACE_TEX_MODS; i++) {
            _cardFaceTextures[i].Destroy();
        }
        _cardsAllTex.Destroy();

        for(int i=0; i<NUM_LETTER_TEX_MODS; i++) {
            _letterTextures[i].Destroy();
        }
        _cardBackTexture.Destroy();
        _cardShadowTexture.Destroy();
        _cardSpacesTexture.Destroy();
    }

    /// <summary>
    /// Model texture hook: "DeckSide.bmp" and "Back.bmp" are replaced by the callback's file names;
    /// null keeps any other material as loaded.
    /// </summary>
    public string MaterialOverwrite(XFile xFile, int partNum, string path, string matName) {
        if(_textureFilenameCb==null) {
            Log.Error("Texture filename CB not setup");
            return null;
        }

        //the DeckSide model has some texture tied inside the model, it needs to be overwritten to ensure portability
        if(matName.Is("DeckSide.bmp")) {
            return _textureFilenameCb(_program, this, TextureFilenameType.DeckSide, false);
        } else if(matName.Is("Back.bmp")) {
            return _textureFilenameCb(_program, this, TextureFilenameType.CardBack, false);
        }

        return null; //not there, or not handled
    }
    #endregion //Divider models


    #region Divider
    //-----render------
    public void RenderResetVars() {
        // Default shadow is half transparent with no offset, and faces follow each card's own
        // flag.
        _shadowsXOffset=0;
        _shadowsYOffset=0;
        _shadowsAlpha=0.5f;
        _shadowAlphaUc=127;

        _renderAllFaceUpDown=0;
        _renderSelectedCardExtraCb=null;
        crTurnCardMatrix=Matrix.CreateRotationX(MathHelper.Pi);//radians
    }

    public void RenderInit() {}

    /// <summary>
    /// The byte alpha is 255 times alpha, truncated: 0.5 gives 127.
    /// </summary>
    public void SetShadowOffsetAndAlpha(float xOffset, float yOffset, float alpha) {//0 is off, 1 is full, 0.5f is normal
        _shadowsXOffset=xOffset;
        _shadowsYOffset=yOffset;
        _shadowsAlpha=alpha;
        _shadowAlphaUc=(byte)(255*alpha);
    }

    public void RenderAllCardsFaceUp() {
        _renderAllFaceUpDown=1;
    }

    public void RenderAllCardsFaceDown() {
        _renderAllFaceUpDown=-1;
    }

    public void RenderAllCardsNormal() {
        _renderAllFaceUpDown=0;
    }

    public sbyte RenderGetAllCardsFaceUpOrDownSetting() {
        return _renderAllFaceUpDown;
    }

    public void RenderSetAllCardsFaceUpOrDownSetting(sbyte allFaceUpOrDownSetting) {
        _renderAllFaceUpDown=allFaceUpOrDownSetting;
    }

    /// <summary>
    /// Blending is enabled only for textured cards that use alpha; RestoreAfterRendering undoes
    /// both steps in reverse order, so the two calls must be paired.
    /// </summary>
    public void PrepareToRender() {
        if(!_use_3dModels&&_useAlpha) { //cards to have alpha blending for paper look
            _program._graphics.EnableDefaultBlendingType();
        }

        _program._graphics.BeginRendering(false, false);
    }

    public void RestoreAfterRendering() {
        _program._graphics.EndRendering();
        if(!_use_3dModels&&_useAlpha) {
            _program._graphics.DisableBlending();
        }
    }

    /// <summary>
    /// Draws the side of a stack of two or more cards: the side model is scaled by card width,
    /// height and the group's stack height, then placed by the group matrix.
    /// </summary>
    public void RenderGroupStackSide(CardGroup group) {
        if(group==null||group._vars.NumCards<2)
            return;

        Matrix groupMat=Matrix.CreateScale(_cardScale.X, _cardScale.Y, group._vars.StackHeight);
        groupMat=Matrix.Multiply(groupMat, group._matrix);
        _program._graphics.SetTransformMatrix(ref groupMat);
        DrawStackedGroupSide(group);
    }

    /// <summary>
    /// Shadows are skipped for stacked groups, empty groups and groups whose card array is not
    /// allocated.
    /// </summary>
    public void RenderCardGroupShadow(CardGroup group) {//drawn in their current place
        if(group._vars.Align==CardGroup.AlignType.Stacked)
            return;

        if(group._vars.NumCards==0)
            return;//valid

        if(!group.AreCardsAllocated()) {
            return;
        }

        for(int i=0; i<group._vars.NumCards; i++) {
            RenderCardShadow(group, i, group._cards[i]);
        }
    }

    //draws the space (when nothing shows on it), the shadows if used, then the cards bottom to top
    public void RenderCardGroup(CardGroup group) {
        // Groups that are null or not set up are skipped.
        if(group==null||!group.IsSetup())
            return;

        // The space is drawn when the group is empty or its bottom card is hidden, for example
        // while that card is in flight.
        if(group._vars.RenderSpaceIfEmpty&&(group._vars.NumCards==0||group._cards[0]._hide)) {
            RenderCardGroupSpace(group);
        }
        if(_useShadows) {
            RenderCardGroupShadow(group);
        }
        if(group._vars.NumCards==0||!group.AreCardsAllocated())
            return;
        for(int i=0; i<group._vars.NumCards; i++) {
            RenderCard(group, i, group._cards[i]);
        }
    }

    //drawn in their current place
    public void RenderCard(CardGroup group, int cardNumInGroup, in Card card) { //group is optional (can be NULL), but if it isn't specified then card needs it's own data in world space
        // Draws one card with its group matrix applied, if a group is given. Hidden cards are
        // skipped.
        if(card==null||card._hide) {
            return;
        }

        // Cards drawing both sides draw the back through a matrix turned a half turn about X,
        // which is what the Z and Y half turns combine to.
        if(card._renderBothSides) {
            RenderGetCardMatrixForDrawing(group, card, out Matrix m1);

            Matrix m2=Matrix.CreateRotationY(MathHelper.Pi);
            m2=Matrix.Multiply(Matrix.CreateRotationZ(MathHelper.Pi), m2);
            m2=Matrix.Multiply(m2, m1);

            // The side facing the viewer is drawn second.
            if(card._faceUp) {
                _program._graphics.SetTransformMatrix(ref m2);
                DrawCardBack(group, cardNumInGroup, card._fixedPos, card._rotateType);

                _program._graphics.SetTransformMatrix(ref m1);
                DrawCardFace(group, cardNumInGroup, card._fixedPos, card._faceTexModNum);
            } else {
                _program._graphics.SetTransformMatrix(ref m1);
                DrawCardFace(group, cardNumInGroup, card._fixedPos, card._faceTexModNum);

                _program._graphics.SetTransformMatrix(ref m2);
                DrawCardBack(group, cardNumInGroup, card._fixedPos, card._rotateType);
            }
            // The extra callback runs with the card's front matrix set; face-down cards need it
            // set again because the back was drawn last.
            if(card._selected&&_renderSelectedCardExtraCb!=null) {
                if(!card._faceUp) {
                    _program._graphics.SetTransformMatrix(ref m1);
                }
                _renderSelectedCardExtraCb(card);
            }
        } else {
            RenderGetCardMatrixForDrawing(group, card, out Matrix m1);
            _program._graphics.SetTransformMatrix(ref m1);

            // Setting 1 shows the face of every card, setting -1 shows the back of every card; at
            // 0 the card's own flag decides.
            if(card._faceUp||_renderAllFaceUpDown==1) {
                if(_renderAllFaceUpDown!=-1) {
                    DrawCardFace(group, cardNumInGroup, card._fixedPos, card._faceTexModNum);
                } else {
                    DrawCardBack(group, cardNumInGroup, card._fixedPos, card._rotateType);
                }
            } else {
                DrawCardBack(group, cardNumInGroup, card._fixedPos, card._rotateType);
            }

            if(card._selected&&_renderSelectedCardExtraCb!=null) {
                _renderSelectedCardExtraCb(card);
            }
        }
    }

    //drawn in their current place
    public void RenderCardShadow(CardGroup group, int cardNumInGroup, Card card) { //group is optional (can be NULL)
        if(card==null||card._hide) {
            return;
        }

        RenderGetCardMatrixForDrawing(group, card, out Matrix m);
        _program._graphics.SetTransformMatrix(ref m);
        DrawCardShadow(group, cardNumInGroup, card._fixedPos, card._rotateType);
    }

    public void Tick() {}

    //Out: matrix for the group, and the card - it assumes the card has already been moved relative to the group
    public void RenderGetCardMatrixForDrawing(CardGroup group, Card card, out Matrix matrix) {
        // A null card logs and yields an all-zero matrix.
        if(card==null) {
            Log.ErrorBadParameters(null);
            matrix=new Matrix();
            return;
        }

        if(group!=null) {
            matrix=group._matrix;
        } else {
            matrix=Matrix.Identity;
        }

        // The card's own transform is applied first, then the group's, so card positions are
        // relative to the group.
        matrix=Matrix.Multiply(card._matrix, matrix);
    }

    public void SetRenderSelectedCardExtraCB(RENDER_SELECTED_CARD_EXTRA_CB cb) {
        _renderSelectedCardExtraCb=cb;
    }

    //assumes the correct matrix has been setup
    public void DrawCardFace(CardGroup group, int cardNumInGroup, in Vector3 pos, int faceTexModNum) {
        // With one sheet for all faces, the face rectangle is set before every draw, since the
        // sheet is shared.
        if(_cardOneTexForAll) {
            UpdateCardTextureCoordinatesForOneTexForAllCards(faceTexModNum);
            _cardsAllTex.Draw();
            return;
        }
        // The uint cast also rejects negative face numbers, which draw nothing.
        if((uint)faceTexModNum>=NUM_CARD_FACE_TEX_MODS) {
            return;
        }
        _cardFaceTextures[faceTexModNum].Draw();
    }

    //assumes the correct matrix has been setup
    public void DrawCardBack(CardGroup group, int cardNumInGroup, in Vector3 pos, sbyte rotateType) {
        // Type 1, set by flip animations, draws the back with the part corners reversed.
        if(rotateType==1) {
            _cardBackTexture.DrawPart(1, 1, 0, 0, false);
        } else {
            _cardBackTexture.DrawPart(0, 0, 1, 1, false);
        }
    }

    //assumes the correct matrix has been setup
    public void DrawCardShadow(CardGroup group, int cardNumInGroup, in Vector3 pos, sbyte rotateType) {
        _cardShadowTexture.DrawPart(1, 1, 0, 0, false);
    }

    //assumes the correct matrix has been setup - whole stack is in the same matrix as we use scale
    public void DrawStackedGroupSide(CardGroup group) {
        // Draws nothing until a deck side model exists.
        if(_deckSideModel!=null) {
            if(!_showedDrawStackedGroupSideWarning) {
                _showedDrawStackedGroupSideWarning=true;
                Log.Warning("Check here.");
            }
            _deckSideModel.Render();
        }
    }

    //just renders the space
    public void RenderCardGroupSpace(CardGroup group) {
        if(group==null) {
            return;
        }

        // Only mobile draws card spaces, using the cell of the spaces texture for the group's
        // space type.
        if(Platform.IsMobile()) { //mobile uses texture for spaces card
            if(group._vars.CardSpaceType==CardSpaceType.None)
                return;

            if(!_cardSpacesTexture.IsOk())
                return;

            // The None type returned above, so the index is never negative.
            _cardSpacesTexture.SetTexCoords(in _cardSpacesTcs[(int)group._vars.CardSpaceType]);

            //draw 'em
            RenderCardModelOrTex(-1, _cardSpacesTexture, group._vars.Pos.X, group._vars.Pos.Y, group._vars.Pos.Z, group._vars.Angle);
        }
    }

    /// <summary>
    /// Draws a texture at a position with a turn about Z; the model path only logs in this code.
    /// </summary>
    public void RenderCardModelOrTex(int modelNum, in Texture tex, float x, float y, float z, float zrot) { //Draws a model or a texture at that position and rotation - modelNum and tex should never both be specified
        if(_use_3dModels) {
            if(modelNum<0)
                return;
            Log.Error("Models not implemented");
        } else {//textures
            if(tex==null||!tex.IsOk())
                return;

            // Rotation is applied before translation, so the texture turns about its own centre.
            Matrix mat=Matrix.CreateTranslation(x, y, z); //position
            if(zrot!=0) {
                mat=Matrix.Multiply(Matrix.CreateRotationZ(zrot), mat);
            }
            _program._graphics.SetTransformMatrix(ref mat);

            tex.Draw();
        }
    }
    #endregion //Divider render

    #region Divider generate settings
    /// <summary>
    /// Options for generating card images; areas are fractions of the card and colours are float
    /// RGB.
    /// </summary>
    public struct GenSettings {
        public float FadeLevel;             //Fade all angles and colour by this scale (normally 0)

        public bool UseBaseCol;
        public ColourRGB BaseCol;
 
        public Dimension CourtArea;        //where court cards are
        public sbyte CourtCardsMirrored;         //off, on
        public sbyte CourtCardsTransparency;     //off, alpha, additive
        public float CourtCardsAlpha;       //set to 1 for off, 0.5 for normal
        public sbyte CourtCardPipsType;          //0 off, 1 on
        public Dimension CourtPipsArea;    //where pips on court cards are
 
        /// <summary>
        /// 0 means aces need no ace picture file; GenerateCheckElementFileExists then passes the
        /// aces element without a file.
        /// </summary>
        public int NumAcesPics;           //ace with one or two side pips - 0 means just one center pip is applicable
        public sbyte AddAcesCenterPip;
        public float AcesHeartsYAdjust;   //sometimes ace pips vary
        public float AcesSpadesYAdjust;
        public float AcesDiamondsYAdjust;
        public float AcesClubsYAdjust;
        public Size AcesSize;

        public ColourRGB HeartsCol;
        public ColourRGB DiamondsCol;
        public ColourRGB SpadesCol;
        public ColourRGB ClubsCol;

        public bool SuitsNoColours;        //if true, doesn't apply the colours to the suit shapes, leaving them in black and white
        public sbyte SuitsTransparency;

        public sbyte RanksOn;
        public Dimension RankArea;         //where ranks are drawn
        public sbyte RankTransparency;           //off, alpha, additive
        public float RankAlpha;

        public CgMainPipsType MainPipsType;         //used to control pips on 2-9 cards
        public Size MainPipSize;
        public Dimension MainPipsArea;     //area where card pips are placed

        /// <summary>
        /// Side pips: 0 off, 1 top left only, 2 top left and bottom right.
        /// </summary>
        public sbyte SidePipsOn;                 //0 is off, 1 for top left corner, 2 for top left and bottom right
        public Dimension SidePipsArea;     //position of side pips

        /// <summary>
        /// The bool is not read; it only selects this constructor so the defaults are set.
        /// </summary>
        public GenSettings(bool a) {
            FadeLevel=0;

            UseBaseCol=false;
            BaseCol=Colour.White;

            CourtArea=new Dimension(0, 0, 0.5f, 0.742f);
            CourtCardsMirrored=0;
            CourtCardsTransparency=0;
            CourtCardsAlpha=1.0f;
            CourtCardPipsType=0;
            CourtPipsArea=new Dimension(0.1f, 0.1f, 1, 1);

            NumAcesPics=0;
            AddAcesCenterPip=0;
            AcesHeartsYAdjust=0.0f;
            AcesSpadesYAdjust=0.0f;
            AcesDiamondsYAdjust=0.0f;
            AcesClubsYAdjust=0.0f;
            AcesSize=default(Size);

            HeartsCol=new ColourRGB(1.0f, 0.3f, 0.2f);
            DiamondsCol=new ColourRGB(0.23f, 0.45f, 0.16f);
            SpadesCol=new ColourRGB(0.1f, 0.13f, 0.13f);
            ClubsCol=new ColourRGB(0.2f, 0.24f, 0.43f);

            SuitsNoColours=false;
            SuitsTransparency=0;

            RanksOn=1;
            RankArea=new Dimension(0.1f, 0.05f, 1, 1);        //bounds of the index numbers
            RankTransparency=0;
            RankAlpha=0.0f;                    //not required when no transparency

            MainPipsType=CgMainPipsType.Standard;
            MainPipSize=new Size(1, 1);
            MainPipsArea=new Dimension(0, 0, 0.85f, 1);
 
            SidePipsOn=2;                       //2 is top left and bottom right, 1 is top left only, 0 is off
            SidePipsArea=new Dimension(0.16f, 0.15f, 1, 1);
        }

        /// <summary>
        /// Returns the ace pip vertical adjustment for a suit; Unset and other values log and give
        /// 0.
        /// </summary>
        public float GetAcesYAdjust(Suit suit) {
            if(suit==Suit.Hearts)
                return AcesHeartsYAdjust;
            if(suit==Suit.Spades)
                return AcesSpadesYAdjust;
            if(suit==Suit.Diamonds)
                return AcesDiamondsYAdjust;
            if(suit==Suit.Clubs)
                return AcesClubsYAdjust;

            Log.Error("Bad suit: "+suit.ToString());
            return 0;
        }
    }

    #endregion //Divider generate settings


    #region AnimCard
    /// <summary>
    /// One card taking part in an animation: its from and to groups, slots and cards, the card
    /// drawn in flight, its travel state and its interpolated pose.
    /// </summary>
    public class AnimCard { //all types of anim, hence some variables are only used for some animation types
        public CardGroup FromGroup;      //source group
        public CardGroup ToGroup;      //target group

        //Overall group move (every type)
        public Vector3 GroupMoveStart;
        public Vector3 GroupMoveEnd;
        public Vector3 GroupMoveLen;
        public float GroupAngleStart;
        public float GroupAngleEnd;
        public float GroupAngleLen;
        public Vector3 GroupRenderPos;    //precalced render pos and angle of the card's group
        public float GroupRenderAngle;

        public short FromNum;             //position of card in the group it starts at
        public short ToNum;                    //position in the ToGroup this card will be placed
        public Card FromCard;
        public Card ToCard;
        public Card RenderCard;

        /// <summary>
        /// Travel state: 0 not started, 1 moving; 2 and 3 mean waiting, landed or settled depending
        /// on the animation type.
        /// </summary>
        public sbyte TraverseState;
        public float TraverseAmount;    //increases each frame

        public Vector3 MoveStart;
        public Vector3 MoveEnd;
        public Vector3 MoveLen;
        public Vector3 MoveRotStart;
        public Vector3 MoveRotEnd;
        public Vector3 MoveRotLen;
 
        public bool Show;
        public float Speed;
 
        //states - these are calculated each frame
        public Vector3 RenderPos;
        public Vector3 RenderRot;
        public Vector3 RenderScale;  //only non-zero if scale is being used

        /// <summary>
        /// A stored value of 0 means no sound, because AnimPlaySound ignores values of 0 or below.
        /// </summary>
        public int StartSoundNum; //number of sound played when card starts to move (+1)
        public int EndSoundNum; //number of sound played when card finishes moving (+1)

        /// <summary>
        /// Spare fields not read by any of the built-in animation types here.
        /// </summary>
        public float E1;       //extra 1
        public float E2;       //extra 2
        public float E3;       //extra 3
        public float E4;
        public float E5;
        public float E6;
        public float E7;
        public float E8;
        public float E9;
        public float E10;

        public sbyte C1;         //extra c1
        public sbyte C2;         //extra c2
        public sbyte C3;
        public sbyte C4;
        public double Time1;
    }

    //----anim----
    public class Anim {
        /// <summary>
        /// Fixed when the Anim is made; Anim(0) is the idle slot with no cards.
        /// </summary>
        int _numCards;
        public int NumCards { get { return _numCards; } }

        public bool On;

        public AnimType Type;         //what type of animation we want

        public AnimCard[] Cards;

        public CardGroup RenderGroup;

        public bool RotateVert;         //flip direction (horz or vert) of the animation - default is horz

        public bool RotateReverse;         //reverses the animation direction

        //individual flip up and down animations
        public float FromAngle;
        public float ToAngle;

        //anim state
        public int CurCard;        //current index (moving a bunch of cards together, or one-at-a-time)
        /// <summary>
        /// Launch clock of the timed one-by-one mode: cards are launched as its whole part passes
        /// each index.
        /// </summary>
        public float CurCardTrav;
        /// <summary>
        /// Cards allowed in flight at once; the group mode sets it to the card count.
        /// </summary>
        public int NumCurCards;        //num cards in animation at the moment

        public bool MoveGroup;             //move a whole lot of cards in one go
        /// <summary>
        /// 1 adds landing cards in entry order; any other value reverses it.
        /// </summary>
        public sbyte MoveGroupReverse;
 
        public bool MoveOneByOneTimed;
        public bool MoveOneByOneTimedDone;     //so we know when we are done

        public bool SwapTwoCardsState;

        public float Speed;

        //callbacks
        public ANIM_FINISHED_CB FinishedCb;
        public ANIM_CB PostFinishedCb;
        public ANIM_CB CustomMainTickCb;        //for custom anims only
        public ANIM_CARD_CB CustomCardTickCb;         //for custom anims only

        public int UserData1;

        public bool RealignSetNewSpacing;
        public float RealignFaceUpGapMult;
        public float RealignFaceUpGapSpace;
        public float RealignBackUpGapMult;
        public float RealignBackUpGapSpace;

        /// <summary>
        /// Every entry gets its own AnimCard, so setup methods can fill entries without checking
        /// for null.
        /// </summary>
        public Anim(int numCards) {
            Cards=new AnimCard[numCards];
            for(int i=0; i<numCards; i++) {
                Cards[i]=new AnimCard();
            }
            _numCards=numCards;
        }
    }
    #endregion //AnimCard


    #region deckInfo
    /// <summary>
    /// Sizes of the phone and tablet deck lists; they must match the source tables' lengths,
    /// because DecksGetMobileDecks walks the tables up to these counts.
    /// </summary>
    public const int CD_TOTAL_NUM_PHONE_DECKS=17;   //total for both normal, extra 1 and extra 2
    public const int CD_TOTAL_NUM_TABLET_DECKS=14;

    public const int CD_MOBILE_DECKS_MAX_SHORT_NAME_LEN=12;
    public const int CD_MOBILE_DECKS_MAX_LONG_NAME_LEN=32;

    /// <summary>
    /// One deck offered on phone or tablet: a short name used in language keys, a display name, its
    /// deck set and whether the user may pick it.
    /// </summary>
    public struct MobileDeckInfo {
        public string ShortName;  //English 
        public string LongName;   //English (Large Index)
        public DeckSet Set;     //normal, set1 or set2
        public bool Available;  //deck is available for user

        public MobileDeckInfo(string shortName, DeckSet set=DeckSet.Normal) {
            ShortName=shortName;
            LongName=null;
            Set=set;
            // A deck is available unless the include callback says otherwise.
            Available=true; //most decks are available
        }
        public override string ToString() {
            return "\""+LongName+"\", \""+ShortName+"\",S: "+Set.ToString()+", A:"+Available.ToString();
        }
    };

    public enum DeckSet {
        Normal=0,
        Extra1=1,
        Extra2=2,
    };
#endregion //deckInfo



    #region generate
    /// <summary>
    /// File written into the generated cards directory when a ranks-and-suits texture is wanted.
    /// </summary>
    private string CG_RANKS_AND_SUITS_FILENAME="RanksAndSuits.tga";

    /// <summary>
    /// One image element used in generation: its base filename without extension, loaded size and
    /// image data.
    /// </summary>
    public class McgElemPart {
        public string Filename;
        public int W;
        public int H;
        public bool IsLoaded;
        public sbyte FileHasAlpha;
        public Tga TgaData=new Tga();
    };

    public const int LETTER_TEXMOD_BLANK=0;
    /// <summary>
    /// Letter slots use the Rank values, so a rank indexes its letter texture directly.
    /// </summary>
    public const int LETTER_TEXMOD_A=(int)Rank.AceLow;
    public const int LETTER_TEXMOD_2=(int)Rank.Two;
    public const int LETTER_TEXMOD_3=(int)Rank.Three;
    public const int LETTER_TEXMOD_4=(int)Rank.Four;
    public const int LETTER_TEXMOD_5=(int)Rank.Five;
    public const int LETTER_TEXMOD_6=(int)Rank.Six;
    public const int LETTER_TEXMOD_7=(int)Rank.Seven;
    public const int LETTER_TEXMOD_8=(int)Rank.Eight;
    public const int LETTER_TEXMOD_9=(int)Rank.Nine;
    public const int LETTER_TEXMOD_T=(int)Rank.Ten;
    public const int LETTER_TEXMOD_J=(int)Rank.Jack;
    public const int LETTER_TEXMOD_Q=(int)Rank.Queen;
    public const int LETTER_TEXMOD_K=(int)Rank.King;
    /// <summary>
    /// Three custom letter slots follow King.
    /// </summary>
    public const int LETTER_TEXMOD_CUSTOM_1=14;
    public const int LETTER_TEXMOD_CUSTOM_2=15;
    public const int LETTER_TEXMOD_CUSTOM_3=16;
    /// <summary>
    /// 17 letter textures: a blank, 13 ranks and 3 custom slots.
    /// </summary>
    public const int NUM_LETTER_TEX_MODS=(LETTER_TEXMOD_CUSTOM_3+1); //+1 for blank
    #endregion //generate



    #region models
    /// <summary>
    /// 56 face numbers: 14 per suit, where each suit's number with remainder 0 is unused and
    /// AceHigh shares the AceLow slot.
    /// </summary>
    public const int NUM_CARD_FACE_TEX_MODS=14*4; //14 in each of 4 suits

    /// <summary>
    /// Content paths of the phone deck pack files; the letter suffix only tells the constants
    /// apart.
    /// </summary>
    public const string DLC_CARD_DECKS_PACK_1_PHONE_A="Content/Cards/DLC/DecksPack1/Phone/Phone_Belgian2.xnb";
    public const string DLC_CARD_DECKS_PACK_1_PHONE_B="Content/Cards/DLC/DecksPack1/Phone/Phone_English2.xnb";
    public const string DLC_CARD_DECKS_PACK_1_PHONE_C="Content/Cards/DLC/DecksPack1/Phone/Phone_Shakespeare.xnb";
    public const string DLC_CARD_DECKS_PACK_1_PHONE_D="Content/Cards/DLC/DecksPack1/Phone/Phone_Cats.xnb";
    public const string DLC_CARD_DECKS_PACK_1_PHONE_E="Content/Cards/DLC/DecksPack1/Phone/Phone_CassandreDark.xnb";
    public const string DLC_CARD_DECKS_PACK_1_PHONE_F="Content/Cards/DLC/DecksPack1/Phone/Phone_Shakespeare2.xnb";
    public const string DLC_CARD_DECKS_PACK_1_PHONE_G="Content/Cards/DLC/DecksPack1/Phone/Phone_Animals.xnb";
    public const string DLC_CARD_DECKS_PACK_1_PHONE_H="Content/Cards/DLC/DecksPack1/Phone/Phone_EnglishDark.xnb";      //English Dark
    public const string DLC_CARD_DECKS_PACK_1_PHONE_I="Content/Cards/DLC/DecksPack1/Phone/Phone_Polish.xnb";
    public const string DLC_CARD_DECKS_PACK_1_PHONE_J="Content/Cards/DLC/DecksPack1/Phone/Phone_EnglishDark2.xnb";      //English Dark 2
    public const string DLC_CARD_DECKS_PACK_1_PHONE_K="Content/Cards/DLC/DecksPack1/Phone/Phone_English3.xnb";


    /// <summary>
    /// Content paths of the tablet deck pack files, named the same way as the phone ones.
    /// </summary>
    public const string DLC_CARD_DECKS_PACK_1_TABLET_A="Content/Cards/DLC/DecksPack1/Tablet/Tablet_English.xnb";
    public const string DLC_CARD_DECKS_PACK_1_TABLET_B="Content/Cards/DLC/DecksPack1/Tablet/Tablet_Shakespeare.xnb";
    public const string DLC_CARD_DECKS_PACK_1_TABLET_C="Content/Cards/DLC/DecksPack1/Tablet/Tablet_Cats.xnb";
    public const string DLC_CARD_DECKS_PACK_1_TABLET_D="Content/Cards/DLC/DecksPack1/Tablet/Tablet_Large2.xnb";
    public const string DLC_CARD_DECKS_PACK_1_TABLET_E="Content/Cards/DLC/DecksPack1/Tablet/Tablet_EnglishDark.xnb";
    public const string DLC_CARD_DECKS_PACK_1_TABLET_F="Content/Cards/DLC/DecksPack1/Tablet/Tablet_Polish.xnb";
    public const string DLC_CARD_DECKS_PACK_1_TABLET_G="Content/Cards/DLC/DecksPack1/Tablet/Tablet_Animals.xnb";
    public const string DLC_CARD_DECKS_PACK_1_TABLET_H="Content/Cards/DLC/DecksPack1/Tablet/Tablet_Shakespeare2.xnb";
    #endregion //models




    #region anim types
    /// <summary>
    /// Selects which tick method DoAnimTick runs for a slot; Unset is the idle slot's type.
    /// </summary>
    public enum AnimType {
        Unset,
        MoveCardsFromGroupToGroup,
        RepositionAllCardsInGroup,
        SwapTwoCardsInGroup,
        InsertCardFromGroupIntoGroup,
        CustomAnimation,
    };
    #endregion //anim types




    #region render types
    /// <summary>
    /// 16 space types from Blank to Custom2; None is not counted.
    /// </summary>
    public const int NUM_CARD_SPACE_TYPES=(int)CardSpaceType.Custom2+1;

    //For Mobile, but the numbers should also match to desktop to keep it simple
    [Obfuscation]
    public enum CardSpaceType : int {
        /// <summary>
        /// None draws no space, and its negative value is never used as a table index.
        /// </summary>
        None=-1,            //No visible space
        Blank=0,            //has special texture coords so it can store the other buttons for mobile
        /// <summary>
        /// Ace to King share the Rank values 1 to 13.
        /// </summary>
        Ace=1,                              //following must be '1' higher than Rank.AceLow
        Two=2,
        Three=3,
        Four=4,
        Five=5,
        Six=6,
        Seven=7,
        Eight=8,
        Nine=9,
        Ten=10,
        Jack=11,
        Queen=12,
        King=13,
        Custom1=14,
        Custom2=15,
    }
    /// <summary>
    /// Called after a selected card is drawn, with that card's front matrix set.
    /// </summary>
    public delegate void RENDER_SELECTED_CARD_EXTRA_CB(Card card); //renders selected card extra, on top
    #endregion //render types


    #region struct
    [Obfuscation]
    public enum Suit {
        /// <summary>
        /// Suit numbers 0 to 3 multiply by 14 in face numbers and pick the row group in a face
        /// sheet.
        /// </summary>
        Unset=-1,
        Hearts=0,
        Spades=1,
        Diamonds=2,
        Clubs=3,
        BeginIteration=Hearts,
        EndIteration=Clubs,
    };

    [Obfuscation]
    public enum SuitColour {
        Unset=-1,
        Red=0,
        Black=1,
    };

    //used to control pips on cards
    public enum CgMainPipsType {
        Off=0,
        Standard=1,
        StandardCompact=2,
        Vertical=3,
        VerticalCompact=4,
        Alternative=5,
        OneOnly=6, //such as Aces--just show one pip, in the centre
    };

    public delegate void CARD_ADJUSTMENT_CB(Card card);
    public delegate void CARD_GROUP_CB(CardGroup group);

    public delegate void ANIM_CB(int animNum);
    public delegate void ANIM_FINISHED_CB(int animNum);                 
    /// <summary>
    /// Returns a sound number for a card, or a negative value for none.
    /// </summary>
    public delegate int ANIM_GET_SOUND_NUM_CB(in AnimCard ac, int cardNum);
    public delegate void ANIM_CARD_CB(int cardNum, ref AnimCard ac);
    public delegate void ANIM_PRE_FINAL_SETUP_CB(int animNum, Anim anim);
    public delegate void ANIM_SOUND_CB(int soundNum);
    public delegate void ANIM_SOUND_ARGS_CB(int soundNum, AnimType animType, AnimCard animCard, bool startAnim);
    public delegate void ANIM_ANY_STARTED_OR_ENDED_CB(int animNum, bool started, bool ended);
    /// <summary>
    /// Returns whether the deck is listed and sets whether it is available.
    /// </summary>
    public delegate bool INCLUDE_MOBILE_DECK_CB(MobileDeckInfo deckInfo, out bool isAvailable);
    public delegate void GET_FULL_VERSION_CB(uint startFeatureId);

    //these CBs are set by the user so the card game sets where models, sprites and textures are
    public delegate string PATH_FILENAME_CB(PathType cardsPathType);
    [Obfuscation]
    public enum PathType {
        DeckSideXfile=0,
        CardFaceXfile=1,
        CardBackXfile=2,
        CardSpaceXfile=3,
        CardFacePics=4,
        CardSpacePic=5,
    };

    public delegate string XFILE_FILENAME_CB(XFileType cardsXfileType);
    [Obfuscation]
    public enum XFileType {
        DeckSide = 0,
        CardFace = 1,
        CardBack = 2,
        CardSpace = 3,
        LetterNone = 4,
        LetterA = 5,
        Letter2 = 6,
        Letter3 = 7,
        Letter4 = 8,
        Letter5 = 9,
        Letter6 = 10,
        Letter7 = 11,
        Letter8 = 12,
        Letter9 = 13,
        LetterT = 14,
        LetterJ = 15,
        LetterQ = 16,
        LetterK = 17,
    };

    /// <summary>
    /// allowCustomCardBack asks for the custom back name when true; LoadCardBack calls it both ways
    /// and compares the results.
    /// </summary>
    public delegate string TEXTURE_FILENAME_CB(Program program, Cards cardsP, TextureFilenameType cardsTextureFilenameType, bool allowCustomCardBack);
    [Obfuscation]
    public enum TextureFilenameType {
        CardBack=0,
        FallbackCardBack=1,
        CardShadow=2,
        DeckSide=3,
        CardSpaces=4,
    };

    [Obfuscation]
    public enum Rank {
        Unset=-1,
        /// <summary>
        /// Zero stands for the card back in file names; Unset stands for the deck side.
        /// </summary>
        Zero=0, //used as the back of the card
        AceLow=1,
        Two=2,
        Three=3,
        Four=4,
        Five=5,
        Six=6,
        Seven=7,
        Eight=8,
        Nine=9,
        Ten=10,
        Jack=11,
        Queen=12,
        King=13,
        /// <summary>
        /// AceHigh sorts above King but shares AceLow's face texture and file letter.
        /// </summary>
        AceHigh=14,
        BeginIteration=AceLow,
        EndIteration=AceHigh,
    };
    #endregion //struct




    #region creating

    //EP = 'Element Part' - from pics
    public const int CG_EP_SHAPE=0;    //card shape
    /// <summary>
    /// Front elements run from CG_EP_SHAPE to CG_EP_JACKS and back elements from CG_EP_BACK to
    /// CG_EP_SIDE; the path setters loop over those ranges, so the order must be kept.
    /// </summary>
    public const int CG_EP_BASE=1;     //card background
    public const int CG_EP_SUITS=2;    //card suit templates
    public const int CG_EP_RANKS=3;    //card rank templates (index numbers)
    public const int CG_EP_ACES=4;     //ace suits only
    public const int CG_EP_KINGS=5;
    public const int CG_EP_QUEENS=6;
    public const int CG_EP_JACKS=7;
    public const int CG_EP_BACK=8;     //back of cards
    public const int CG_EP_BACK_OVERLAY=9;  //backs can have an overlay (probably transparent)
    public const int CG_EP_SIDE=10;    //side of deck
    /// <summary>
    /// Size of the element part array; every element number must be below it.
    /// </summary>
    public const int CG_NUM_ELEM_PARTS=11;
    #endregion
}

}
