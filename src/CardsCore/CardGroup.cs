/*
 * Models a group of playing cards laid out on a table: a fixed-capacity array of Card slots, of
 * which the first NumCards are live, plus a Vars struct holding position, tilt, alignment mode,
 * gaps and render limits. Setup must run first; it allocates slots, fills identities and sets the
 * Setup flag that most other methods check before doing anything. Layout flows from
 * RefreshAlignment to UpdateAlignment, which writes each slot's _fixedPos and _rot relative to the
 * group for the current AlignType and then squeezes spacing to fit any X or Y limit. UpdateMatrix
 * turns Pos and Angle into the group transform. SetPosLoosely followed by per-frame TickAlignment
 * calls lets cards trail a moved group and ease back into place. Compact and Vars carry the state
 * through protobuf, and SetupFromCompactCardGroup restores it.
 */
using System;
using Engine;
using Microsoft.Xna.Framework;
using ProtoBuf;

namespace CardsCore
{
/// <summary>
/// Slots past NumCards stay allocated and are still positioned by every layout mode, because the
/// layout loops run to MaxCards. Content queries, hit tests and removals, however, look only at the
/// first NumCards slots.
/// </summary>
[System.Reflection.Obfuscation(ApplyToMembers=false)]
public class CardGroup
{
    /// <summary>
    /// OnConstruction sets this to an empty string when no name is given, but Setup can set it to
    /// null. ToString and the log messages therefore test it with HasContent.
    /// </summary>
    private string _name;
    /// <summary>
    /// The shared Cards owner supplies the card size, _fpsInverse, the table-edge limits, the angle
    /// multipliers and the after-setup callback. Methods that need it log an error and stop when it
    /// is null.
    /// </summary>
    private Cards _cardsClass;
    /// <summary>
    /// After SetMaxCards its length equals MaxCards. AddCard fills an existing slot object in
    /// place, while InsertCard and RemoveCard replace slots with new copies.
    /// </summary>
    internal Card[] _cards;
    /// <summary>
    /// SetPosLoosely raises this flag. TickAlignment clears it once nothing moved in a tick, or
    /// straight away for None and Stacked. Exit also clears it.
    /// </summary>
    private bool _cardsNeedToCatchup;
    /// <summary>
    /// The group transform is built by UpdateMatrix from Pos and Angle. CopyFromOtherCardGroup
    /// copies it directly instead of rebuilding it.
    /// </summary>
    internal Matrix _matrix;

    /// <summary>
    /// Vars is a struct, so CopyFromOtherCardGroup, SetupFromCompactCardGroup and the Compact fill
    /// methods copy it whole by value.
    /// </summary>
    public Vars _vars;

    /// <summary>
    /// UpdatePointers and Exit put it back to -1. Compact stores it, and SetupFromCompactCardGroup
    /// restores it before UpdatePointers runs, which then resets it to -1 again.
    /// </summary>
    public short _cardSpaceModelNum; // Will be -1 if not set

    private const float LOOSE_ANGLE_ADD_SPEED = 0.5f;
    private const float MAX_LOOSE_ANGLE = 1f;
    private const float ANGLE_STRAIGHTEN_SPEED = 6f;
    /// <summary>
    /// TickAlignment multiplies every easing step by this and by _fpsInverse. For example, with an
    /// _fpsInverse of 1/60 and an ease rate of 0.9, a card covers 0.9 × 1/60 × 30 = 45% of its
    /// remaining offset per tick.
    /// </summary>
    private const float LOOSE_MOVE_SPEED = 30f;

    public void SetCards(Cards cardsP)
    {
        _cardsClass = cardsP;
    }

    public AlignType GetAlignType()
    {
        return _vars.Align;
    }

    /// <summary>
    /// Marks the X bound as set and re-runs the layout so XLimit is recomputed. RefreshAlignment
    /// does nothing before Setup or while the group is empty.
    /// </summary>
    public void SetMaxRenderX(float x)
    {
        _vars.MaxRenderX = x;
        _vars.MaxRenderXSet = true;
        RefreshAlignment(0, false, 0f, 0f, 0f, 0f, false);
    }

    public void SetMaxRenderY(float y)
    {
        _vars.MaxRenderY = y;
        _vars.MaxRenderYSet = true;
        RefreshAlignment(0, false, 0f, 0f, 0f, 0f, false);
    }

    public bool IsMaxRenderXSet()
    {
        return _vars.MaxRenderXSet;
    }

    public bool IsMaxRenderYSet()
    {
        return _vars.MaxRenderYSet;
    }

    public float GetMaxRenderX()
    {
        return _vars.MaxRenderX;
    }

    public float GetMaxRenderY()
    {
        return _vars.MaxRenderY;
    }

    /// <summary>
    /// A nonzero width takes precedence over MaxRenderX and the table edge when the limit helpers
    /// compute XLimit. Here it is measured from Pos.X rather than given as an absolute coordinate.
    /// </summary>
    public void SetMaxRenderWidth(float w)
    {
        _vars.MaxRenderW = w;
        RefreshAlignment(0, false, 0f, 0f, 0f, 0f, false);
    }

    public void SetMaxRenderHeight(float h)
    {
        _vars.MaxRenderH = h;
        RefreshAlignment(0, false, 0f, 0f, 0f, 0f, false);
    }

    public float GetMaxRenderWidth()
    {
        return _vars.MaxRenderW;
    }

    public float GetMaxRenderHeight()
    {
        return _vars.MaxRenderH;
    }

    /// <summary>
    /// Only SetupHorzFromLeftAlignment and SetupHorzSpreadFan2Alignment update this flag, so it
    /// keeps a stale value after switching to other modes.
    /// </summary>
    public bool HasXLimit()
    {
        return _vars.HasXLimit;
    }

    public bool HasYLimit()
    {
        return _vars.HasYLimit;
    }

    public float GetXLimit()
    {
        return _vars.XLimit;
    }

    public float GetYLimit()
    {
        return _vars.YLimit;
    }

    public short GetNumCards()
    {
        return _vars.NumCards;
    }

    public string GetName()
    {
        return _name;
    }

    public Vector3 GetPos()
    {
        return _vars.Pos;
    }

    public float GetXPos()
    {
        return _vars.Pos.X;
    }

    public float GetYPos()
    {
        return _vars.Pos.Y;
    }

    public float GetZPos()
    {
        return _vars.Pos.Z;
    }

    public override string ToString()
    {
        // Formats as name, live count and capacity in brackets. For example, "Deck 52 (52)", or
        // "CardGroup 0 (0)" when the name is empty.
        return (_name.HasContent() ? _name : "CardGroup") + " " + _vars.NumCards + " (" + _vars.MaxCards + ")";
    }

    /// <summary>
    /// Every constructor stores the Cards owner and then funnels into OnConstruction. The Compact
    /// overload additionally restores state from the snapshot.
    /// </summary>
    public CardGroup(Cards cardsP = null, string name = null)
    {
        _cardsClass = cardsP;
        OnConstruction(cardsP, null, null, name);
    }

    /// <summary>
    /// The group is first reset to defaults and then overwritten from the snapshot. A constructor
    /// cannot return SetupFromCompactCardGroup's bool result.
    /// </summary>
    public CardGroup(Cards cardsP, in Compact compact, string name = null)
    {
        _cardsClass = cardsP;
        OnConstruction(cardsP, null, null, name);
        SetupFromCompactCardGroup(in compact);
    }

    public CardGroup(Cards cardsP, CardGroupCollection collection, string name = null)
    {
        _cardsClass = cardsP;
        OnConstruction(cardsP, collection, null, name);
    }

    public CardGroup(Cards cardsP, CardGroupFixedCollection fixedCollection, string name = null)
    {
        _cardsClass = cardsP;
        OnConstruction(cardsP, null, fixedCollection, name);
    }

    /// <summary>
    /// Runs on garbage collection and resets every card slot through Exit.
    /// </summary>
    ~CardGroup()
    {
        OnDestruction();
    }

    /// <summary>
    /// Reset is called with updateCardsClass true, so UpdatePointers re-parents any existing slots
    /// and sets _cardSpaceModelNum to -1. With clearVars false, only the defaults in Vars.Init are
    /// written.
    /// </summary>
    public void OnConstruction(Cards cardsP, CardGroupCollection collection, CardGroupFixedCollection fixedCollection, string name)
    {
        SetCards(cardsP);
        _name = name;
        if (_name == null)
        {
            _name = "";
        }
        // A freshly constructed object already has default Vars, so Init only fills in the
        // multipliers of 1 and the -1 anim group.
        Reset(_cardsClass, true, false, false);
    }

    /// <summary>
    /// Exit(true) clears the vars, so the group afterwards reports zero capacity and no cards.
    /// </summary>
    public void OnDestruction()
    {
        Exit(true);
        _name = null;
    }

    /// <summary>
    /// Checks that Setup is 0 or 1, that both counts are non-negative and that NumCards fits
    /// MaxCards. For example, 53 cards in a 52-slot group logs "Problem (1, 53, 52)." and returns
    /// false.
    /// </summary>
    public bool IsOk()
    {
        if (_vars.Setup < 0 || _vars.Setup > 1 || _vars.NumCards < 0 || _vars.MaxCards < 0 || _vars.NumCards > _vars.MaxCards)
        {
            Log.Error(string.Concat("Problem (", _vars.Setup, ", ", _vars.NumCards, ", ", _vars.MaxCards, ")."));
            return false;
        }
        return true;
    }

    /// <summary>
    /// Setup is a byte, so any value other than 0 or 1 is logged as corrupt and treated as not set
    /// up.
    /// </summary>
    public bool IsSetup()
    {
        if (_vars.Setup == 1)
        {
            return true;
        }
        if (_vars.Setup == 0)
        {
            return false;
        }
        Log.Error("Bad setup value " + _vars.Setup + ".");
        return false;
    }

    public void Reset()
    {
        Reset(null, false, false, true);
    }

    public void Reset(Cards cardsP)
    {
        Reset(cardsP, true, false, true);
    }

    /// <summary>
    /// With keepUserData, the three UserData values survive the clear. Without clearVars, only the
    /// fields written by Init change. The _cards array is never touched, but clearing Vars sets
    /// MaxCards to 0, so AreCardsAllocated reports false afterwards even if the array still exists.
    /// </summary>
    public void Reset(Cards cardsP, bool updateCardsClass, bool keepUserData, bool clearVars)
    {
        if (keepUserData)
        {
            short a = _vars.UserData1;
            short b = _vars.UserData2;
            short c = _vars.UserData3;
            if (clearVars)
            {
                _vars = default;
            }
            _vars.Init();
            _vars.UserData1 = a;
            _vars.UserData2 = b;
            _vars.UserData3 = c;
        }
        else
        {
            if (clearVars)
            {
                _vars = default;
            }
            _vars.Init();
        }
        if (updateCardsClass)
        {
            // UpdatePointers runs before UpdateMatrix; it only touches references and the space
            // model number, not positions.
            UpdatePointers(cardsP);
        }
        UpdateMatrix();
    }

    /// <summary>
    /// Sets the parent of every array slot to this group and gives each slot either the new owner
    /// or the current one. A null cardsP keeps the current owner instead of clearing it.
    /// </summary>
    public void UpdatePointers(Cards cardsP)
    {
        _cardSpaceModelNum = -1;
        if (AreCardsAllocated())
        {
            for (short i = 0; i < _cards.Length; i++)
            {
                _cards[i]._parent = this;
                if (cardsP != null)
                {
                    _cards[i]._cardsClass = cardsP;
                }
                else
                {
                    _cards[i]._cardsClass = _cardsClass;
                }
            }
        }
        if (cardsP != null)
        {
            _cardsClass = cardsP;
        }
    }

    /// <summary>
    /// Builds rotation about Z times translation. In XNA's row-vector order, points are rotated
    /// about the group origin first and then moved. For example, Pos (10,5,0) with Angle π/2 maps a
    /// card offset (1,0,0) to (0,1,0) and then to (10,6,0).
    /// </summary>
    public void UpdateMatrix()
    {
        _matrix = Matrix.CreateTranslation(_vars.Pos);
        if (_vars.Angle != 0f)
        {
            Matrix a = Matrix.CreateRotationZ(_vars.Angle);
            _matrix = Matrix.Multiply(a, _matrix);
        }
    }

    /// <summary>
    /// A group with MaxCards 0 returns false silently, so callers treat it as having nothing to do.
    /// Only a positive capacity with a null array is logged.
    /// </summary>
    public bool AreCardsAllocated()
    {
        if (_vars.MaxCards > 0 && _cards != null)
        {
            return true;
        }
        if (_vars.MaxCards > 0)
        {
            Log.Error("Cards are not allocated.");
        }
        return false;
    }

    /// <summary>
    /// Clears the selection flag on every slot up to capacity, not only on the live cards.
    /// </summary>
    public void ClearSelectedCardsOrSpace()
    {
        if (!AreCardsAllocated())
        {
            return;
        }
        for (short i = 0; i < _vars.MaxCards; i++)
        {
            _cards[i]._selected = false;
        }
    }

    public void SetAngle(float angle)
    {
        _vars.Angle = angle;
        UpdateMatrix();
    }

    /// <summary>
    /// Converts degrees to radians. For example, 90 becomes about 1.5708.
    /// </summary>
    public void SetAngleDeg(float angle)
    {
        _vars.Angle = angle * (float)(System.Math.PI / 180.0);
        UpdateMatrix();
    }

    public void SetPos(float x, float y, float z)
    {
        _vars.Pos.X = x;
        _vars.Pos.Y = y;
        _vars.Pos.Z = z;
        UpdateMatrix();
    }

    public void SetPos(in Vector3 pos)
    {
        _vars.Pos = pos;
        UpdateMatrix();
    }

    public void SetPosAndAngle(in Vector3 pos, float angle)
    {
        _vars.Pos = pos;
        _vars.Angle = angle;
        UpdateMatrix();
    }

    /// <summary>
    /// Moves the group origin while leaving each live card where it was in the world. Each card's
    /// offset is rewritten relative to the new Pos, and TickAlignment later pulls the cards back
    /// into layout. For example, with the group at x=0 and a card at offset 20, moving to x=50
    /// leaves the card at world x 20 with offset -30. Angle is not included in the saved world
    /// positions.
    /// </summary>
    public void SetPosLoosely(float x, float y, float z)
    {
        if (!AreCardsAllocated())
        {
            return;
        }
        for (short i = 0; i < _vars.NumCards; i++)
        {
            Card a = _cards[i];
            a._savePos = new Vector3(_vars.Pos.X + a._fixedPos.X, _vars.Pos.Y + a._fixedPos.Y, _vars.Pos.Z + a._fixedPos.Z);
        }
        // In VertFromTop the column tilts against the direction of the drag. A drag in the
        // opposite direction from the current tilt first straightens it to zero.
        if (_vars.Align == AlignType.VertFromTop)
        {
            float a = x - _vars.Pos.X;
            if (a != 0f)
            {
                if (a < 0f && _vars.Angle < 0f)
                {
                    _vars.Angle = 0f;
                }
                if (a > 0f && _vars.Angle > 0f)
                {
                    _vars.Angle = 0f;
                }
                // Taking the square root damps large jumps. For example, a 4-unit move gives b=2,
                // and at _fpsInverse 1/60 the angle changes by -2 × π/2 × 0.5/60 ≈ -0.026 rad.
                // Left moves (a<0) flip b and tilt positively.
                float b = (float)System.Math.Sqrt(Engine.Math.Fabs(a));
                if (a < 0f)
                {
                    b = 0f - b;
                }
                if (_cardsClass != null)
                {
                    _vars.Angle += 0f - b * (float)(System.Math.PI / 2.0) * 0.5f * _cardsClass._program._fpsInverse;
                }
                // The tilt is clamped to ±1 radian, about 57 degrees.
                if (_vars.Angle > 1f)
                {
                    _vars.Angle = 1f;
                }
                else if (_vars.Angle < -1f)
                {
                    _vars.Angle = -1f;
                }
            }
        }
        _vars.Pos = new Vector3(x, y, z);
        for (short i = 0; i < _vars.NumCards; i++)
        {
            Card a = _cards[i];
            a._fixedPos = new Vector3(a._savePos.X - _vars.Pos.X, a._savePos.Y - _vars.Pos.Y, a._savePos.Z - _vars.Pos.Z);
            a.UpdateMatrix();
        }
        UpdateMatrix();
        // Flags the group so later TickAlignment calls ease the cards back from their held
        // positions.
        _cardsNeedToCatchup = true;
    }

    /// <summary>
    /// Only stores the values; they apply the next time UpdateAlignment runs in HorzSpreadFan1
    /// mode.
    /// </summary>
    public void SetSpreadFan1Vars(float angleMult, float spreadMult, bool useNumCardsForAligning)
    {
        _vars.SpreadFanAngleMult = angleMult;
        _vars.SpreadFanSpreadMult = spreadMult;
        _vars.SpreadUseNumCards = useNumCardsForAligning;
    }

    /// <summary>
    /// Requires exactly four values. Any negative value falls back to 1, the default from
    /// Vars.Init. Var1 scales the card gap by card width, Var2 scales the radius by card height,
    /// and Var3 caps the total spread in degrees.
    /// </summary>
    public void SetSpreadFan2Vars(float[] values)
    {
        if (values == null || values.Length != 4)
        {
            Log.ErrorBadParameters();
        }
        else
        {
            if (values[0] >= 0f)
            {
                _vars.SpreadFanVar1 = values[0];
            }
            else
            {
                _vars.SpreadFanVar1 = 1f;
            }
            if (values[1] >= 0f)
            {
                _vars.SpreadFanVar2 = values[1];
            }
            else
            {
                _vars.SpreadFanVar2 = 1f;
            }
            if (values[2] >= 0f)
            {
                _vars.SpreadFanVar3 = values[2];
            }
            else
            {
                _vars.SpreadFanVar3 = 1f;
            }
            if (values[3] >= 0f)
            {
                _vars.SpreadFanVar4 = values[3];
            }
            else
            {
                _vars.SpreadFanVar4 = 1f;
            }
        }
    }

    /// <summary>
    /// The order matters here. Capacity is allocated through SetMaxCards, which rejects a NumCards
    /// larger than maxCards, before any slot is touched. Setup is set to 1 before UpdateAlignment,
    /// which refuses to run otherwise. Original positions are snapshotted after layout. The owner's
    /// after-setup callback fires last, once the group is complete.
    /// </summary>
    public bool Setup(Cards cardsP, string name, short maxCards, short numCards, bool faceUp, bool setPos, float x, 
        float y, float z, bool setAlign, AlignType align, short numCardsForSpacing = 0, float faceUpGapMult = 0f, 
        float faceUpGapSpace = 0f, float backUpGapMult = 0f, float backUpGapSpace = 0f, bool fillAFullDeckOrDecks = false, 
        short userData1 = -1, short userData2 = -1)
    {
        _cardsClass = cardsP;
        // A null or empty name clears any earlier name and logs which one was dropped.
        if (name.HasContent())
        {
            _name = name;
        }
        else
        {
            if (_name.HasContent())
            {
                Log.Error("Warning removing old name: " + _name);
            }
            _name = null;
        }
        if (maxCards <= 0)
        {
            Log.Error("Invalid max cards num [" + _vars.MaxCards + "]");
            return false;
        }
        // A negative numCards keeps the existing count, so a group can be re-set up without
        // changing how many cards it reports.
        if (numCards >= 0)
        {
            _vars.NumCards = numCards;
        }
        if (setAlign)
        {
            _vars.Align = align;
        }
        if (!SetMaxCards(maxCards))
        {
            return false;
        }
        for (short i = 0; i < _cards.Length; i++)
        {
            _cards[i].SetCardsClass(_cardsClass);
        }
        if (setPos)
        {
            _vars.Pos = new Vector3(x, y, z);
        }
        // Only 52 or 104 cards can be filled. Suits cycle with i % 4 and ranks run 1 to 13, with
        // ace stored as 14 when the owner has aces high. For 104, the outer loop runs 8 times and
        // slots 52 to 103 get deck number 1.
        if (fillAFullDeckOrDecks)
        {
            switch (numCards)
            {
            case 52:
            case 104:
            {
                short l = 0;
                for (short i = 0; i < 4 * (numCards / 52); i++)
                {
                    short j = (short)(i % 4);
                    for (short i2 = 1; i2 <= 13; i2++)
                    {
                        short i3 = i2;
                        if (_cardsClass != null && _cardsClass._acesHigh && i3 == 1)
                        {
                            i3 = 14;
                        }
                        sbyte b = 0;
                        if (l >= 52)
                        {
                            b = 1;
                        }
                        if (!_cards[l].Init(_cardsClass, faceUp, (Cards.Suit)j, (Cards.Rank)i3, b, x, y, z))
                        {
                            return false;
                        }
                        l++;
                    }
                }
                // Sanity check that exactly 52 slots were written per deck.
                if (l != numCards)
                {
                    Log.ErrorInternalError();
                    return false;
                }
                break;
            }
            default:
                Log.Error("Invalid num cards to fill for deck");
                return false;
            }
        }
        else
        {
            // Without a fill, every slot up to capacity is reset to an unset suit and rank at x,
            // y, z.
            for (short k = 0; k < _vars.MaxCards; k++)
            {
                if (!_cards[k].Init(_cardsClass, faceUp, Cards.Suit.Unset, Cards.Rank.Unset, 0, x, y, z))
                {
                    return false;
                }
            }
        }
        if (userData1 >= 0)
        {
            _vars.UserData1 = userData1;
        }
        if (userData2 >= 0)
        {
            _vars.UserData2 = userData2;
        }
        // These stored multipliers are what UpdateAlignment falls back to when later calls pass no
        // gap overrides.
        _vars.FaceUpGapMult = faceUpGapMult;
        _vars.BackUpGapMult = backUpGapMult;
        _vars.Setup = 1;

        // Even with setAlign false, UpdateVars below still re-runs the layout through
        // RefreshAlignment whenever there is at least one card.
        if (setAlign)
        {
            if (!UpdateAlignment(numCardsForSpacing, faceUpGapMult, faceUpGapSpace, backUpGapMult, backUpGapSpace, true))
            {
                return false;
            }
        }
        // With setPos, each slot's freshly laid-out offset and rotation are stored as its original
        // pose. Non-stacked slots then run their adjustment callback.
        for (short k = 0; k < maxCards; k++)
        {
            if (setPos)
            {
                _cards[k]._origPos = _cards[k]._fixedPos;
                _cards[k]._origRot = _cards[k]._rot;
            }
            if (_vars.Align != AlignType.Stacked)
            {
                _cards[k].CallUpdateAdjustmentsCB();
            }
        }
        for (short k = 0; k < numCards; k++)
        {
            _cards[k]._parent = this;
        }
        UpdateVars(true);
        UpdateMatrix();
        if (_cardsClass != null && _cardsClass._afterCardGroupSetupCb != null)
        {
            _cardsClass._afterCardGroupSetupCb(this);
        }
        return true;
    }

    /// <summary>
    /// Integer and sbyte overload for callers without bools or shorts. The flags must be 0 or 1,
    /// and the counts must fit a short before the narrowing casts. Negative values still pass
    /// through: numCards -1 keeps the current count, userData -1 leaves the value unchanged, and a
    /// negative maxCards is rejected by the short overload.
    /// </summary>
    public bool Setup(Cards cardsP, string name, int maxCards, int numCards, sbyte faceUp, sbyte setPos, float x, 
        float y, float z, sbyte setAlign, AlignType align, int numCardsForSpacing = 0, float faceUpGapMult = 0f, 
        float faceUpGapSpace = 0f, float backUpGapMult = 0f, float backUpGapSpace = 0f, sbyte fillAFullDeckOrDecks = 0, 
        int userData1 = -1, int userData2 = -1)
    {
        if (faceUp < 0 || faceUp > 1)
        {
            Log.Error("Bad faceUp value: " + faceUp);
            return false;
        }
        if (setPos < 0 || setPos > 1)
        {
            Log.Error("Bad setPos value: " + setPos);
            return false;
        }
        if (setAlign < 0 || setAlign > 1)
        {
            Log.Error("Bad setAlign value: " + setAlign);
            return false;
        }
        if (fillAFullDeckOrDecks < 0 || fillAFullDeckOrDecks > 1)
        {
            Log.Error("Bad fillAFullDeckOrDecks value: " + fillAFullDeckOrDecks);
            return false;
        }
        if (maxCards > 32767)
        {
            Log.Error("Bad maxCards value: " + maxCards);
            return false;
        }
        if (numCards > 32767)
        {
            Log.Error("Bad numCards value: " + numCards);
            return false;
        }
        if (numCardsForSpacing > 32767)
        {
            Log.Error("numCardsForSpacing value: " + numCardsForSpacing);
            return false;
        }
        if (userData1 > 32767)
        {
            Log.Error("Bad userData1 value: " + userData1);
            return false;
        }
        if (userData2 > 32767)
        {
            Log.Error("Bad userData2 value: " + userData2);
            return false;
        }
        return Setup(cardsP, name, (short)maxCards, (short)numCards, faceUp > 0, setPos > 0, x, y, z,
            setAlign > 0, align, (short)numCardsForSpacing, faceUpGapMult, faceUpGapSpace, backUpGapMult,
            backUpGapSpace, fillAFullDeckOrDecks > 0, (short)userData1, (short)userData2);

    }

    /// <summary>
    /// The first pass applies the given gaps, with fromInternalCall true. RefreshAlignmentNow then
    /// lays out again without overrides, reusing the AlignGap just stored, or the stored
    /// multipliers when both are positive.
    /// </summary>
    public void SetAlignment(AlignType align, short numCardsForSpacing, float faceUpGapMult, float faceUpGapSpace, float backUpGapMult, float backUpGapSpace)
    {
        _vars.Align = align;
        UpdateAlignment(numCardsForSpacing, faceUpGapMult, faceUpGapSpace, backUpGapMult, backUpGapSpace, true);
        RefreshAlignmentNow();
    }

    // If overwriteNumCardsForAlinging is -1 then NumCards is used
    public void UpdateAligmentAndSetOrigPosAndRots(short overwriteNumCardsForAlinging = -1)
    {
        if (!AreCardsAllocated())
        {
            return;
        }
        if (overwriteNumCardsForAlinging < 0)
        {
            overwriteNumCardsForAlinging = _vars.NumCards;
        }
        // setNewSpacing is false, so the existing AlignGap values are reused and only the aligning
        // count may change.
        RefreshAlignment(overwriteNumCardsForAlinging, false, 0f, 0f, 0f, 0f, false);
        for (short i = 0; i < _vars.MaxCards; i++)
        {
            _cards[i]._origPos = _cards[i]._fixedPos;
            _cards[i]._origRot = _cards[i]._rot;
            if (_vars.Align != AlignType.Stacked)
            {
                _cards[i].CallUpdateAdjustmentsCB();
            }
        }
    }

    /// <summary>
    /// An empty group succeeds without any layout. When setNewSpacing is false, the gap arguments
    /// are ignored and zeros are passed so stored spacing is used.
    /// </summary>
    public bool RefreshAlignment(short overwriteNumCardsForAlinging = 0, bool setNewSpacing = false, float faceUpGapMult = 0f, float faceUpGapSpace = 0f, float backUpGapMult = 0f, float backUpGapSpace = 0f, bool fromInternalCall = false)
    {
        if (!IsSetup())
        {
            return false;
        }
        if (_vars.NumCards < 1)
        {
            return true;
        }
        if (!AreCardsAllocated())
        {
            return false;
        }
        bool a;
        if (setNewSpacing)
        {
            a = UpdateAlignment(overwriteNumCardsForAlinging, faceUpGapMult, faceUpGapSpace, backUpGapMult, backUpGapSpace, fromInternalCall);
        }
        else
        {
            a = UpdateAlignment(overwriteNumCardsForAlinging, 0f, 0f, 0f, 0f, fromInternalCall);
        }
        return a;
    }

    public bool RefreshAlignmentNow()
    {
        return RefreshAlignment(0, false, 0f, 0f, 0f, 0f, true);
    }

    /// <summary>
    /// Index 0 of AlignGap is the face-up gap and index 1 is the face-down gap. For each, the
    /// precedence is: a multiplier, scaled by card height for vertical layout or card width for
    /// horizontal modes, then an absolute space, then a restart with the stored multipliers, then
    /// the existing value. A multiplier in any other mode changes nothing.
    /// </summary>
    public bool UpdateAlignment(short overwriteNumCardsForAlinging, float overwriteFaceUpGapMult, 
        float overwriteFaceUpGapSpace, float overwriteBackUpGapMult, float overwriteBackUpGapSpace, 
        bool fromInternalCall = false)
    {
        if (!IsSetup())
        {
            return false;
        }
        if (!AreCardsAllocated())
        {
            return false;
        }
        // A missing owner is only logged when the mode is not None, which is enum value 0.
        if (_cardsClass == null)
        {
            if (_vars.Align != 0)
            {
                Log.Error("No cards class");
            }
            return false;
        }
        float offsetX;
        for (short i = 0; i < 2; i++)
        {
            float gapMult, gapSpace;
            if (i == 0)
            {
                gapMult = overwriteFaceUpGapMult;
                gapSpace = overwriteFaceUpGapSpace;
            }
            else
            {
                gapMult = overwriteBackUpGapMult;
                gapSpace = overwriteBackUpGapSpace;
            }
            if (gapMult > 0f && gapSpace > 0f)
            {
                Log.Error("Specify only one gap parameter");
                return false;
            }
            // For example, a card height of 3.5 with gapMult 0.25 gives a VertFromTop gap of
            // 0.875. The continue statements skip the space and fallback checks for this index.
            if (gapMult > 0f)
            {
                switch (_vars.Align)
                {
                case AlignType.VertFromTop:
                        _vars.AlignGap.SetValue(i,_cardsClass._cardSize.Y * gapMult);
                        {
                            continue;
                        }

                    case AlignType.HorzFromLeft:
                    case AlignType.HorzFromRight:
                    case AlignType.HorzFromCenter:
                    case AlignType.HorzSpreadFan1:
                    case AlignType.HorzSpreadFan2:
                        _vars.AlignGap.SetValue(i,_cardsClass._cardSize.X * gapMult);
                        continue;

                    default:
                        continue;
                }
            }
            if (gapSpace > 0f)
            {
                _vars.AlignGap.SetValue(i,gapSpace);
            }
            else if (_vars.FaceUpGapMult > 0f && _vars.BackUpGapMult > 0f)
            {
                return UpdateAlignment(overwriteNumCardsForAlinging, _vars.FaceUpGapMult, 0f, _vars.BackUpGapMult, 0f, 
                    fromInternalCall);
            }
        }
        // A positive value is kept in Vars and used by later calls; 0 or below leaves the previous
        // count in place.
        if (overwriteNumCardsForAlinging > 0)
        {
            _vars.NumCardsForAligning = overwriteNumCardsForAlinging;
        }
        switch (_vars.Align)
        {
        // The cards sit on one spot, each one card-thickness higher. For example, a Z size of 0.01
        // puts slot 10 at z 0.1. Rotation is cleared.
        case AlignType.Stacked:
            for (short i = 0; i < _vars.MaxCards; i++)
            {
                _cards[i]._fixedPos.X = 0f;
                _cards[i]._fixedPos.Y = 0f;
                _cards[i]._fixedPos.Z = _cardsClass._cardSize.Z * i;
                _cards[i]._rot = new Vector3(0f);
                _cards[i].UpdateMatrix();
            }

            break;
        // Cards run downward from the group origin. Each card's gap, scaled by its own _yGapMult
        // when that is nonzero, sets where the next card goes. For example, with V0=1 and V1=0.3,
        // face-down, face-down, face-up cards land at y 0, -0.3 and -0.6, and the following card
        // at -1.6.
        case AlignType.VertFromTop:
        {
            float offsetY = 0f;
            for (short i = 0; i < _vars.MaxCards; i++)
            {
                _cards[i]._fixedPos.X = 0f;
                _cards[i]._fixedPos.Y = offsetY;
                _cards[i]._fixedPos.Z = 0f;
                if (_cards[i]._yGapMult != 0f)
                {
                    if (_cards[i]._faceUp)
                    {
                        offsetY -= _vars.AlignGap.V0 * _cards[i]._yGapMult;
                    }
                    else
                    {
                        offsetY -= _vars.AlignGap.V1 * _cards[i]._yGapMult;
                    }
                }
                else if (_cards[i]._faceUp)
                {
                    offsetY -= _vars.AlignGap.V0;
                }
                else
                {
                    offsetY -= _vars.AlignGap.V1;
                }
                _cards[i].UpdateMatrix();
            }

            // After the raw column is built, it is squeezed to fit any Y limit.
            SetupVertFromTopAlignment();
            break;
        }
        // Same stepping as the column but rightward, with each card's _extraSpacing.X added after
        // its gap.
        case AlignType.HorzFromLeft:
        {
            offsetX = 0f;
            for (short i = 0; i < _vars.MaxCards; i++)
            {
                _cards[i]._fixedPos.X = offsetX;
                _cards[i]._fixedPos.Y = 0f;
                _cards[i]._fixedPos.Z = 0f;
                if (_cards[i]._xGapMult != 0f)
                {
                    if (_cards[i]._faceUp)
                    {
                        offsetX += _vars.AlignGap.V0 * _cards[i]._xGapMult;
                    }
                    else
                    {
                        offsetX += _vars.AlignGap.V1 * _cards[i]._xGapMult;
                    }
                }
                else if (_cards[i]._faceUp)
                {
                    offsetX += _vars.AlignGap.V0;
                }
                else
                {
                    offsetX += _vars.AlignGap.V1;
                }
                if (_cards[i]._extraSpacing.X != 0f)
                {
                    offsetX += _cards[i]._extraSpacing.X;
                }
                _cards[i].UpdateMatrix();
            }

            SetupHorzFromLeftAlignment();
            break;
        }
        // Steps leftward. _extraSpacing.X is still added, so a positive value moves the following
        // cards back toward the start.
        case AlignType.HorzFromRight:
        {
            offsetX = 0f;
            for (short i = 0; i < _vars.MaxCards; i++)
            {
                _cards[i]._fixedPos.X = offsetX;
                _cards[i]._fixedPos.Y = 0f;
                _cards[i]._fixedPos.Z = 0f;
                if (_cards[i]._xGapMult != 0f)
                {
                    if (_cards[i]._faceUp)
                    {
                        offsetX -= _vars.AlignGap.V0 * _cards[i]._xGapMult;
                    }
                    else
                    {
                        offsetX -= _vars.AlignGap.V1 * _cards[i]._xGapMult;
                    }
                }
                else if (_cards[i]._faceUp)
                {
                    offsetX -= _vars.AlignGap.V0;
                }
                else
                {
                    offsetX -= _vars.AlignGap.V1;
                }
                if (_cards[i]._extraSpacing.X != 0f)
                {
                    offsetX += _cards[i]._extraSpacing.X;
                }
                _cards[i].UpdateMatrix();
            }

            SetupHorzFromRightAlignment();
            break;
        }
        // The row is centred on the group origin. Its width is one card plus (n-1) face-up gaps
        // plus every live card's extra spacing. For example, a card width of 2 with V0=1 and 3
        // cards gives a row width of 4 and startX -1, so x = -1, 0, 1. With a count of 0, the row
        // starts at 0.
        case AlignType.HorzFromCenter:
        {
            if (_vars.NumCardsForAligning < 0)
            {
                Log.Error("Invalid num cards for spacing");
                return false;
            }
            float rowWidth = _cardsClass._cardSize.X;
            if (_vars.NumCardsForAligning > 1)
            {
                rowWidth += (float)(_vars.NumCardsForAligning - 1) * _vars.AlignGap.V0;
            }
            for (short i = 0; i < _vars.NumCards; i++)
            {
                if (_cards[i]._extraSpacing.X != 0f)
                {
                    rowWidth += _cards[i]._extraSpacing.X;
                }
            }
            float startX = 0f - rowWidth / 2f + _cardsClass._cardSize.X * 0.5f;
            // startX accumulates extra spacing as it goes, so each card's extra spacing shifts
            // that card and every later one.
            for (short i = 0; i < _vars.MaxCards; i++)
            {
                if (_cards[i]._extraSpacing.X != 0f)
                {
                    startX += _cards[i]._extraSpacing.X;
                }
                if (i == 0)
                {
                    _cards[0]._fixedPos.X = startX;
                }
                else
                {
                    _cards[i]._fixedPos.X = startX + _vars.AlignGap.V0 * i;
                }
                _cards[i]._fixedPos.Y = 0f;
                _cards[i]._fixedPos.Z = 0f;
                _cards[i].UpdateMatrix();
            }

            break;
        }
        // With no aligning count, capacity is used. Offsets follow the rotation: for the bottom
        // fan, a card turned positively shifts left and drops by (cos-1). For example, 3 cards of
        // size 2×3 give the first card a rotation of 18°, X = -(2 × 0.4 × 3 × sin18°) ≈ -0.74 and
        // Y = 3 × 0.3 × 3 × (cos18° - 1) ≈ -0.13.
        case AlignType.HorzFanBottom:
        case AlignType.HorzFanTop:
        {
            short fanCount = _vars.NumCardsForAligning;
            if (fanCount <= 0)
            {
                fanCount = _vars.MaxCards;
                if (fanCount <= 0)
                {
                    Log.Error("Invalid num cards for spacing");
                    return false;
                }
            }

            for (short i = 0; i < _vars.MaxCards; i++)
            {
                Card card = _cards[i];
                if (fanCount == 1)
                {
                    card._fixedPos.X = 0f;
                    card._fixedPos.Y = 0f;
                    card._fixedPos.Z = 0f;
                    card._rot = new Vector3(0f);
                }
                else
                {
                    // The normalised slot runs from -1 to 1. For example, with 3 cards, slots 0, 1
                    // and 2 give -1, 0 and 1. That makes Z rotations of +18, 0 and -18 degrees (6
                    // degrees times 3 cards times the slot). A single card is handled above,
                    // because (fanCount-1)/2 would be 0 and the division would blow up.
                    float slot = ((float)i + 0.5f - (float)fanCount / 2f) / (float)((fanCount - 1) / 2f);
                    card._rot.X = 0f;
                    card._rot.Y = 0f;
                    card._rot.Z = 6f * (float)fanCount * (0f - slot) * (float)(System.Math.PI / 180.0);
                    // The top fan mirrors the rotation and the offsets, so its outer cards rise
                    // instead of drop.
                    if (_vars.Align == AlignType.HorzFanTop)
                    {
                        card._rot.Z = 0f - card._rot.Z;
                    }
                    float fanOffsetX = _cardsClass._cardSize.X * 0.4f * (float)fanCount * (float)System.Math.Sin(card._rot.Z);
                    float fanOffsetY = _cardsClass._cardSize.Y * 0.3f * (float)fanCount * ((float)System.Math.Cos(card._rot.Z) - 1f);
                    if (_vars.Align == AlignType.HorzFanBottom)
                    {
                        card._fixedPos.X = 0f - fanOffsetX;
                    }
                    else
                    {
                        card._fixedPos.X = fanOffsetX;
                    }
                    if (_vars.Align == AlignType.HorzFanBottom)
                    {
                        card._fixedPos.Y = fanOffsetY;
                    }
                    else
                    {
                        card._fixedPos.Y = 0f - fanOffsetY;
                    }
                    card._fixedPos.Z = 0f;
                }
                _cards[i].UpdateMatrix();
            }

            break;
        }
        case AlignType.HorzSpreadFan1:
            if (!SetupHorzSpreadFan1Alignment(fromInternalCall))
            {
                return false;
            }
            break;
        case AlignType.HorzSpreadFan2:
            if (!SetupHorzSpreadFan2Alignment(fromInternalCall))
            {
                return false;
            }
            break;
        // None, VertFanLeft and VertFanRight reach this branch and return false with the slots
        // untouched.
        default:
            return false;
        }
        // Rebuilds every slot's matrix, including modes that did not rebuild them inside their
        // loops.
        for (short i = 0; i < _vars.MaxCards; i++)
        {
            _cards[i].UpdateMatrix();
        }
        return true;
    }

    /// <summary>
    /// The limit comes from MaxRenderH measured down from Pos.Y, else from MaxRenderY, else from
    /// the table edge, and is shifted up by one card height. With none of these, HasYLimit stays
    /// false and nothing is squeezed.
    /// </summary>
    public void SetupVertFromTopAlignment()
    {
        if (_cardsClass == null)
        {
            Log.Error("No cards class");
            return;
        }
        _vars.HasYLimit = false;
        if (_vars.MaxRenderH != 0f)
        {
            _vars.YLimit = _vars.Pos.Y - _vars.MaxRenderH + _cardsClass._cardSize.Y;
        }
        else if (_vars.MaxRenderYSet)
        {
            _vars.YLimit = _vars.MaxRenderY + _cardsClass._cardSize.Y;
        }
        else if (_cardsClass._endTableYSet)
        {
            _vars.YLimit = _cardsClass._endTableY + _cardsClass._cardSize.Y;
        }
        else
        {
            return;
        }
        _vars.HasYLimit = true;
        if (!AreCardsAllocated())
        {
            return;
        }
        if (_vars.NumCards < 2)
        {
            return;
        }
        // Nothing to do when the last live card already sits at or above the limit.
        if (_cards[_vars.NumCards - 1]._fixedPos.Y + _vars.Pos.Y >= _vars.YLimit)
        {
            return;
        }
        float lastOffsetY = _cards[_vars.NumCards - 1]._fixedPos.Y;
        if (lastOffsetY >= 0f)
        {
            return;
        }
        // Scales all offsets so the last live card lands on the limit. For example, Pos.Y 10,
        // limit 2 and a last offset of -12 give -(10-2)/-12 ≈ 0.667. The factor never drops below
        // 0.1, so cards never fully overlap.
        float squeeze = (0f - (_vars.Pos.Y - _vars.YLimit)) / lastOffsetY;
        if (squeeze <= 0.1f)
        {
            squeeze = 0.1f;
        }
        for (short i = 0; i < _vars.MaxCards; i++)
        {
            _cards[i]._fixedPos.Y *= squeeze;
            _cards[i].UpdateMatrix();
        }
    }

    /// <summary>
    /// Mirrors the vertical squeeze along X. For example, Pos.X 0, XLimit 10 and a last offset of
    /// 20 scale every slot's X by 0.5.
    /// </summary>
    public void SetupHorzFromLeftAlignment()
    {
        if (_cardsClass == null)
        {
            Log.Error("No cards class");
            return;
        }
        _vars.HasXLimit = false;
        if (_vars.MaxRenderW != 0f)
        {
            _vars.XLimit = _vars.Pos.X + _vars.MaxRenderW - _cardsClass._cardSize.X;
        }
        else if (_vars.MaxRenderXSet)
        {
            _vars.XLimit = _vars.MaxRenderX - _cardsClass._cardSize.X;
        }
        else if (_cardsClass._endTableXSet)
        {
            _vars.XLimit = _cardsClass._endTableX - _cardsClass._cardSize.X;
        }
        else
        {
            return;
        }
        _vars.HasXLimit = true;
        if (!AreCardsAllocated())
        {
            return;
        }
        if (_vars.NumCards < 2)
        {
            return;
        }
        if (_cards[_vars.NumCards - 1]._fixedPos.X + _vars.Pos.X <= _vars.XLimit)
        {
            return;
        }
        float lastOffsetX = _cards[_vars.NumCards - 1]._fixedPos.X;
        if (lastOffsetX <= 0f)
        {
            return;
        }
        float squeeze = (_vars.XLimit - _vars.Pos.X) / lastOffsetX;
        if (squeeze <= 0.1f)
        {
            squeeze = 0.1f;
        }
        for (short i = 0; i < _vars.MaxCards; i++)
        {
            _cards[i]._fixedPos.X *= squeeze;
            _cards[i].UpdateMatrix();
        }
    }

    /// <summary>
    /// The left bound is kept only in a local variable, and HasXLimit and XLimit are not updated.
    /// Width is measured leftward from Pos.X, and the table edge is used negated.
    /// </summary>
    public void SetupHorzFromRightAlignment()
    {
        if (_cardsClass == null)
        {
            Log.Error("No cards class");
            return;
        }
        if (_vars.NumCards < 2)
        {
            return;
        }
        float limitX;
        if (_vars.MaxRenderW != 0f)
        {
            limitX = _vars.Pos.X - _vars.MaxRenderW - _cardsClass._cardSize.X;
        }
        else if (_vars.MaxRenderXSet)
        {
            limitX = _vars.MaxRenderX - _cardsClass._cardSize.X;
        }
        else
        {
            if (!_cardsClass._endTableXSet)
            {
                return;
            }
            limitX = 0f - _cardsClass._endTableX - _cardsClass._cardSize.X;
        }
        if (!AreCardsAllocated())
        {
            return;
        }
        if (_cards[_vars.NumCards - 1]._fixedPos.X + _vars.Pos.X >= limitX)
        {
            return;
        }
        float lastOffsetX = _cards[_vars.NumCards - 1]._fixedPos.X;
        if (lastOffsetX >= 0f)
        {
            return;
        }
        // Both values are negative here, so the factor is positive, and it is clamped to a minimum
        // of 0.1.
        float squeeze = (limitX - _vars.Pos.X) / lastOffsetX;
        if (squeeze <= 0.1f)
        {
            squeeze = 0.1f;
        }
        for (short i = 0; i < _vars.MaxCards; i++)
        {
            _cards[i]._fixedPos.X *= squeeze;
            _cards[i].UpdateMatrix();
        }
    }

    /// <summary>
    /// The count is capacity, replaced by a positive NumCardsForAligning and then by NumCards when
    /// SpreadUseNumCards is set and cards exist. The step is 150 × mult / count degrees, capped at
    /// 5 × mult, so the cap applies below 30 cards. For example, 52 cards with mult 1 step 2.88°.
    /// </summary>
    public bool SetupHorzSpreadFan1Alignment(bool fromInternalCall)
    {
        if (_cardsClass == null)
        {
            Log.Error("No cards class");
            return false;
        }
        if (_vars.NumCardsForAligning < 0)
        {
            Log.Error("Invalid num cards for aligning");
            return false;
        }
        if (!AreCardsAllocated())
        {
            return false;
        }
        short count = _vars.MaxCards;
        if (_vars.NumCardsForAligning > 0)
        {
            count = _vars.NumCardsForAligning;
        }
        if (_vars.SpreadUseNumCards && _vars.NumCards > 0)
        {
            count = _vars.NumCards;
        }
        float stepDegrees = 150f * _vars.SpreadFanAngleMult / (float)count;
        if (stepDegrees > 5f * _vars.SpreadFanAngleMult)
        {
            stepDegrees = 5f * _vars.SpreadFanAngleMult;
        }
        for (short i = 0; i < _vars.MaxCards; i++)
        {
            _cards[i]._fixedPos.Y = 0f;
            // Angles are centred on the middle slot. For example, 5 cards at 5° give -10°, -5°,
            // 0°, 5° and 10°.
            float angle = ((float)i - ((float)count - 1f) / 2f) * stepDegrees * (float)(System.Math.PI / 180.0);
            _cards[i]._fixedPos.Y = 0f;
            float radius = _cardsClass._cardSize.Y * 1f * _vars.SpreadFanSpreadMult;
            float widthScale = 2f;
            float heightScale = 1.5f;
            _cards[i]._fixedPos.X = (float)System.Math.Sin(angle) * radius * widthScale;
            // Cards sit on an ellipse twice the radius wide and 1.5 times tall, shifted so the
            // centre card is at the origin and outer cards drop.
            _cards[i]._fixedPos.Y = (float)System.Math.Cos(angle) * radius * heightScale - radius * heightScale;
            if (_cards[i]._spreadRandomAdjust.X != 0f)
            {
                // Per-card random adjustment moves a card by up to 0.4 card widths sideways and
                // 0.2 card heights vertically for each unit of _spreadRandomAdjust.
                _cards[i]._fixedPos.X += _cardsClass._cardSize.X * _cards[i]._spreadRandomAdjust.X * 0.4f;
            }
            if (_cards[i]._spreadRandomAdjust.Y != 0f)
            {
                _cards[i]._fixedPos.Y += _cardsClass._cardSize.Y * _cards[i]._spreadRandomAdjust.Y * 0.2f;
            }
            _cards[i]._rot.X = 0f;
            _cards[i]._rot.Y = 0f;
            _cards[i]._rot.Z = 0f - angle;
            _cards[i].UpdateMatrix();
            _cards[i]._renderBothSides = false;
        }
        return true;
    }

    /// <summary>
    /// Each step is the angle that puts the next card one gap further along at the card's centre
    /// height. For example, a 2×3 card with Var1 0.5 and Var2 1 gives gap 1, radius 3 and
    /// atan(1/4.5) ≈ 0.219 rad, about 12.5°.
    /// </summary>
    public bool SetupHorzSpreadFan2Alignment(bool fromInternalCall)
    {
        if (_cardsClass == null)
        {
            Log.Error("(" + _name + ") No cards class");
            return false;
        }
        if (_vars.NumCardsForAligning < 0)
        {
            Log.Error("(" + _name + ") Invalid num cards for aligning");
            return false;
        }
        if (_vars.MaxCards < 1)
        {
            Log.Error("(" + _name + ") Max cards == 0.");
            return false;
        }
        int count = _vars.MaxCards;
        if (_vars.NumCardsForAligning > 0)
        {
            count = _vars.NumCardsForAligning;
        }
        float cardGap = _vars.SpreadFanVar1 * _cardsClass._cardSize.X;
        float radius = _vars.SpreadFanVar2 * _cardsClass._cardSize.Y;
        float maxSpreadDegrees = _vars.SpreadFanVar3;
        float stepAngle = (float)System.Math.Atan(cardGap / (radius + _cardsClass._cardSize.Y * 0.5f));
        if (maxSpreadDegrees > 0f)
        {
            float maxSpread = maxSpreadDegrees * (float)(System.Math.PI / 180.0);
            float firstAngle = (0f - ((float)count - 1f) / 2f) * stepAngle;
            // This comparison reduces to count times the step. For example, with 5 cards, a step of
            // 0.2 rad (1.0 in total) and Var3 at 30 degrees (0.524 rad), the total exceeds the
            // limit, so the step becomes 0.524/4 = 0.131 rad.
            if (((float)count - ((float)count - 1f) / 2f) * stepAngle - firstAngle > maxSpread && count > 1)
            {
                stepAngle = maxSpread / (float)(count - 1);
            }
        }
        // When the last card's sideways reach, radius × sin(lastAngle), exceeds XLimit, every
        // angle is scaled down. For example, a reach of 1.69 against a limit of 1.2 gives a scale
        // of about 0.71. Limits are only recomputed for two or more cards.
        float angleScale = 1f;
        if (count >= 2)
        {
            float lastAngle = ((float)count - 1f - ((float)count - 1f) / 2f) * stepAngle;
            _vars.HasXLimit = true;
            if (_vars.MaxRenderW > 0f)
            {
                _vars.XLimit = _vars.Pos.X + _vars.MaxRenderW - _cardsClass._cardSize.X;
            }
            else if (_vars.MaxRenderXSet)
            {
                _vars.XLimit = _vars.MaxRenderX - _cardsClass._cardSize.X;
            }
            else if (_cardsClass._endTableXSet)
            {
                _vars.XLimit = _cardsClass._endTableX - _cardsClass._cardSize.X;
            }
            else
            {
                _vars.HasXLimit = false;
            }
            if (_vars.HasXLimit)
            {
                float reachX = radius * (float)System.Math.Sin(lastAngle);
                if (reachX > 0f && reachX > _vars.XLimit)
                {
                    angleScale = _vars.XLimit / reachX;
                }
            }
            // YLimit is recorded with the same precedence for callers through GetYLimit. The fan
            // below reads only the X scale.
            _vars.HasYLimit = true;
            if (_vars.MaxRenderH > 0f)
            {
                _vars.YLimit = _vars.Pos.Y + _vars.MaxRenderH - _cardsClass._cardSize.Y;
            }
            else if (_vars.MaxRenderYSet)
            {
                _vars.YLimit = _vars.MaxRenderY - _cardsClass._cardSize.Y;
            }
            else if (_cardsClass._endTableYSet)
            {
                _vars.YLimit = _cardsClass._endTableY - _cardsClass._cardSize.Y;
            }
            else
            {
                _vars.HasYLimit = false;
            }
        }
        // Cards are placed on a plain circle without the Fan1 ellipse scaling or random
        // adjustment. The centre card sits at the origin and each card turns against its angle.
        for (int i = 0; i < _vars.MaxCards; i++)
        {
            float angle = ((float)i - ((float)count - 1f) / 2f) * stepAngle * angleScale;
            _cards[i]._fixedPos.Y = 0f;
            _cards[i]._fixedPos.X = radius * (float)System.Math.Sin(angle);
            _cards[i]._fixedPos.Y = radius * (float)System.Math.Cos(angle) - radius;
            _cards[i]._rot.X = 0f;
            _cards[i]._rot.Y = 0f;
            _cards[i]._rot.Z = 0f - angle;
            _cards[i].UpdateMatrix();
            _cards[i]._renderBothSides = false;
        }
        return true;
    }

    /// <summary>
    /// Returns the owner's angle multiplier for the mode's family: vertical, stacked and None share
    /// one, the spread fans share one, and all other modes use the horizontal one. It returns 0
    /// with no owner or when that family's flag is not set.
    /// </summary>
    public float GetZAngleRandomAdjustment(Card card)
    {
        if (_cardsClass == null)
        {
            return 0f;
        }

        float resultMult = 0f;
        switch (_vars.Align)
        {
            case AlignType.None:
            case AlignType.Stacked:
            case AlignType.VertFromTop:
            case AlignType.VertFanLeft:
            case AlignType.VertFanRight:
                if (_cardsClass._cardsHaveVertAngMult)
                {
                    resultMult = _cardsClass._cardsVertAngMult;
                }
                break;

            case AlignType.HorzSpreadFan1:
            case AlignType.HorzSpreadFan2:
                if (_cardsClass._cardsHaveSpreadAngMult)
                {
                    resultMult = _cardsClass._cardsSpreadAngMult;
                }
                break;

            default:
                if (_cardsClass._cardsHaveHorzAngMult)
                {
                    resultMult = _cardsClass._cardsHorzAngMult;
                }
                break;
        }

        return resultMult;
    }

    /// <summary>
    /// This is a per-frame step. It snapshots the current poses, recomputes the target layout, and
    /// then moves each live card only part of the way back toward its saved pose. It returns true
    /// while cards are still catching up. None and Stacked snap straight to the layout.
    /// </summary>
    public bool TickAlignment()
    {
        if (!IsSetup())
        {
            return false;
        }
        if (!_cardsNeedToCatchup)
        {
            return false;
        }
        if (_vars.NumCards <= 0 || _vars.MaxCards <= 0)
        {
            return false;
        }
        if (!AreCardsAllocated())
        {
            return false;
        }
        if (_vars.Align == AlignType.None || _vars.Align == AlignType.Stacked)
        {
            UpdateAlignment(0, 0f, 0f, 0f, 0f, true);
            _cardsNeedToCatchup = false;
            return false;
        }
        for (short i = 0; i < _vars.NumCards; i++)
        {
            _cards[i]._savePos = _cards[i]._fixedPos;
            _cards[i]._saveRot = _cards[i]._rot;
        }
        UpdateAlignment(0, 0f, 0f, 0f, 0f, true);
        bool moving = false;
        if (_vars.Align == AlignType.HorzSpreadFan1)
        {
            for (short i = 0; i < _vars.NumCards; i++)
            {
                Card c = _cards[i];
                Vector3 posDelta;
                posDelta.X = c._fixedPos.X - c._savePos.X;
                posDelta.Y = c._fixedPos.Y - c._savePos.Y;
                posDelta.Z = 0f;
                Vector3 rotDelta;
                rotDelta.X = c._rot.X - c._saveRot.X;
                rotDelta.Y = c._rot.Y - c._saveRot.Y;
                rotDelta.Z = c._rot.Z - c._saveRot.Z;
                // When a card is already within 0.01 in position and 0.001 rad in rotation, it
                // simply stays at its saved pose, dropping the tiny remainder.
                if (Engine.Math.Fabs(posDelta.X) < 0.01 && Engine.Math.Fabs(posDelta.Y) < 0.01 && Engine.Math.Fabs(rotDelta.X) < 0.001 && Engine.Math.Fabs(rotDelta.Y) < 0.001 && Engine.Math.Fabs(rotDelta.Z) < 0.001)
                {
                    c._fixedPos.X = c._savePos.X;
                    c._fixedPos.Y = c._savePos.Y;
                    c._rot.X = c._saveRot.X;
                    c._rot.Y = c._saveRot.Y;
                    c._rot.Z = c._saveRot.Z;
                }
                else if (_cardsClass != null)
                {
                    float easeRate = 0.9f;
                    c._fixedPos.X = c._savePos.X + posDelta.X * easeRate * _cardsClass._program._fpsInverse * LOOSE_MOVE_SPEED;
                    c._fixedPos.Y = c._savePos.Y + posDelta.Y * easeRate * _cardsClass._program._fpsInverse * LOOSE_MOVE_SPEED;
                    float rotEaseRate = 0.9f;
                    c._rot.X = c._saveRot.X + rotDelta.X * rotEaseRate * _cardsClass._program._fpsInverse * LOOSE_MOVE_SPEED;
                    c._rot.Y = c._saveRot.Y + rotDelta.Y * rotEaseRate * _cardsClass._program._fpsInverse * LOOSE_MOVE_SPEED;
                    c._rot.Z = c._saveRot.Z + rotDelta.Z * rotEaseRate * _cardsClass._program._fpsInverse * LOOSE_MOVE_SPEED;
                    moving = true;
                }
                c.UpdateMatrix();
            }
        }
        else
        {
            // Except for the first card, each card's error is measured against where the previous
            // card's new position plus their old spacing would put it. This makes the cards trail
            // one another like a chain.
            for (short i = 0; i < _vars.NumCards; i++)
            {
                Card c = _cards[i];
                Vector3 posDelta;
                posDelta.Z = 0f;
                if (0 == i)
                {
                    posDelta.X = c._fixedPos.X - c._savePos.X;
                    posDelta.Y = c._fixedPos.Y - c._savePos.Y;
                }
                else
                {
                    Card prevCard = _cards[i - 1];
                    float gapX = c._savePos.X - prevCard._savePos.X;
                    float gapY = c._savePos.Y - prevCard._savePos.Y;
                    float expectedX = prevCard._fixedPos.X + gapX;
                    float expectedY = prevCard._fixedPos.Y + gapY;
                    posDelta.X = c._fixedPos.X - expectedX;
                    posDelta.Y = c._fixedPos.Y - expectedY;
                }
                if (Engine.Math.Fabs(posDelta.X) < 0.01 && Engine.Math.Fabs(posDelta.Y) < 0.01)
                {
                    c._fixedPos.X = c._savePos.X;
                    c._fixedPos.Y = c._savePos.Y;
                }
                else
                {
                    moving = true;
                    // Earlier cards ease faster, and the rate grows as the group gets fuller. For
                    // example, with 10 slots and 5 cards, card 0 gets (0.8 + 0.15) × 2 × 0.7 ≈
                    // 1.33, and at 1/60 × 30 moves about 66% of its error per tick.
                    float easeRate = (float)(_vars.MaxCards - i) / (float)_vars.MaxCards;
                    easeRate = easeRate * 0.8f + 0.15f;
                    easeRate *= (float)_vars.MaxCards / (float)_vars.NumCards;
                    if (0 == i)
                    {
                        easeRate *= 0.7f;
                    }
                    if (i == _vars.NumCards - 1)
                    {
                        easeRate *= 1.1f;
                    }
                    if (_cardsClass != null)
                    {
                        c._fixedPos.X = c._savePos.X + posDelta.X * easeRate * _cardsClass._program._fpsInverse * LOOSE_MOVE_SPEED;
                        c._fixedPos.Y = c._savePos.Y + posDelta.Y * easeRate * _cardsClass._program._fpsInverse * LOOSE_MOVE_SPEED;
                    }
                }
                c.UpdateMatrix();
            }
        }
        // The drag tilt from SetPosLoosely decays by 6 × _fpsInverse of itself each tick, for
        // example 0.5 rad to 0.45 at 1/60. It is clamped at zero, and catch-up continues while any
        // tilt remains.
        if (_vars.Align == AlignType.VertFromTop)
        {
            if (_vars.Angle > 0f)
            {
                if (_cardsClass != null)
                {
                    _vars.Angle -= _vars.Angle * 6f * _cardsClass._program._fpsInverse;
                }
                if (_vars.Angle < 0f)
                {
                    _vars.Angle = 0f;
                }
                moving = true;
            }
            else if (_vars.Angle < 0f)
            {
                if (_cardsClass != null)
                {
                    _vars.Angle += 0f - _vars.Angle * 6f * _cardsClass._program._fpsInverse;
                }
                if (_vars.Angle > 0f)
                {
                    _vars.Angle = 0f;
                }
                moving = true;
            }
            UpdateMatrix();
        }
        if (!moving)
        {
            _cardsNeedToCatchup = false;
        }
        return _cardsNeedToCatchup;
    }

    public void Render()
    {
        if (_cardsClass == null)
        {
            Log.Error("No cards class");
            return;
        }

        _cardsClass.RenderCardGroup(this);
    }

    /// <summary>
    /// This relies on enum order: HorzFromLeft up to HorzFanTop covers five modes. The spread fans
    /// come after VertFanRight, so they are not counted as horizontal.
    /// </summary>
    public bool AlignmentIsHorizontal()
    {
        AlignType a = _vars.Align;
        return a >= AlignType.HorzFromLeft && a <= AlignType.HorzFanTop;
    }

    public bool AlignmentIsVertical()
    {
        AlignType a = _vars.Align;
        return a == AlignType.VertFromTop || a == AlignType.VertFanLeft || a == AlignType.VertFanRight;
    }

    /// <summary>
    /// Unlike the single-argument overload, this does not re-run the layout. Clearing the flag
    /// leaves the old value stored.
    /// </summary>
    public void SetMaxRenderY(bool set, float y)
    {
        _vars.MaxRenderYSet = set;
        if (set)
        {
            _vars.MaxRenderY = y;
        }
    }

    public void SetMaxRenderX(bool set, float x)
    {
        _vars.MaxRenderXSet = set;
        if (set)
        {
            _vars.MaxRenderX = x;
        }
    }

    /// <summary>
    /// Stack height is refreshed before layout, and the group matrix is rebuilt afterward.
    /// </summary>
    public void UpdateVars(bool updateAlignment = true)
    {
        UpdateStackHeight();
        if (updateAlignment)
        {
            RefreshAlignment(0, false, 0f, 0f, 0f, 0f, false);
        }
        UpdateMatrix();
    }

    /// <summary>
    /// For example, 52 cards with a Z size of 0.01 give a stack height of 0.52.
    /// </summary>
    public void UpdateStackHeight()
    {
        if (_cardsClass == null)
        {
            if (_vars.Align == AlignType.Stacked)
            {
                Log.Error("No cards class");
            }
        }
        else
        {
            _vars.StackHeight = _cardsClass._cardSize.Z * (float)_vars.NumCards;
        }
    }

    public void UpdateAfterScaleChange(Cards cardsP)
    {
        if (cardsP != null)
        {
            SetCards(cardsP);
        }
        UpdateVars(true);
    }

    /// <summary>
    /// Re-parents every array slot regardless of MaxCards or NumCards.
    /// </summary>
    public void UpdateCardsParent()
    {
        if (_cards == null)
        {
            return;
        }
        for (int i = 0; i < _cards.Length; i++)
        {
            _cards[i]._parent = this;
        }
    }

    /// <summary>
    /// Performs 70000 random pair swaps, each with a in 1..N-1 and b redrawn until b &lt; a. For
    /// example, with N=2 every swap exchanges slots 0 and 1. Only suit, rank and face texture move,
    /// so face-up state and positions stay with their slots.
    /// </summary>
    public void Shuffle(bool useSpecificSeedNum, uint seedNum, bool dontInitEngRandom)
    {
        if (!IsSetup())
        {
            return;
        }
        if (_vars.NumCards < 2)
        {
            return;
        }
        if (!AreCardsAllocated())
        {
            return;
        }
        if (!dontInitEngRandom)
        {
            if (useSpecificSeedNum)
            {
                Engine.RandomMain.InitWithSeed(seedNum);
            }
            else
            {
                Engine.RandomMain.Init();
            }
        }
        for (int i = 0; i < 70000; i++)
        {
            uint a = (uint)((long)(Engine.RandomMain.Unsigned() % (_vars.NumCards - 1)) + 1L);
            uint b;
            do
            {
                b = (uint)(Engine.RandomMain.Unsigned() % (_vars.NumCards - 1));
            }
            while (b >= a);

            Cards.Suit s = _cards[b]._suit;
            Cards.Rank r = _cards[b]._rank;
            short m = _cards[b]._faceTexModNum;
            _cards[b]._suit = _cards[a]._suit;
            _cards[b]._rank = _cards[a]._rank;
            _cards[b]._faceTexModNum = _cards[a]._faceTexModNum;
            _cards[a]._suit = s;
            _cards[a]._rank = r;
            _cards[a]._faceTexModNum = m;
        }
    }

    /// <summary>
    /// A Fisher–Yates pass from the top slot down, drawing j in 0..i. Unlike Shuffle, it also moves
    /// each card's face-up state. The random generator is seeded before the count check, so it is
    /// initialised even when fewer than two cards exist.
    /// </summary>
    public bool ShuffleNew(bool useSpecificSeedNum, uint seedNum, bool dontInitRandomMain = false)
    {
        if (_vars.Setup == 0)
        {
            Log.ErrorNotSetup();
            return false;
        }
        if (!dontInitRandomMain)
        {
            if (useSpecificSeedNum)
            {
                Engine.RandomMain.InitWithSeed(seedNum);
            }
            else
            {
                Engine.RandomMain.Init();
            }
        }
        if (_vars.NumCards < 2)
        {
            Log.Warning("Not enough cards to shuffle.");
            return true;
        }

        for (int i = _vars.NumCards - 1; i >= 1; i--)
        {
            uint j = (uint)(Engine.RandomMain.Unsigned() % (i + 1));

            Cards.Suit tmpS = _cards[i]._suit;
            Cards.Rank tmpR = _cards[i]._rank;
            bool tmpFU = _cards[i]._faceUp;
            short tmpFT = _cards[i]._faceTexModNum;
            
            _cards[i]._suit = _cards[j]._suit;
            _cards[i]._rank = _cards[j]._rank;
            _cards[i]._faceUp = _cards[j]._faceUp;
            _cards[i]._faceTexModNum = _cards[j]._faceTexModNum;
            
            _cards[j]._suit = tmpS;
            _cards[j]._rank = tmpR;
            _cards[j]._faceUp = tmpFU;
            _cards[j]._faceTexModNum = tmpFT;
        }
        return true;
    }

    /// <summary>
    /// Flips every slot up to capacity, then re-lays out, since face-up and face-down gaps differ.
    /// </summary>
    public void SetFaceUp(bool faceUp)
    {
        for (int i = 0; i < GetMaxNumCards(); i++)
        {
            GetCard(i, true).SetFaceUp(faceUp);
        }
        UpdateVars(true);
    }

    public short GetMaxNumCards()
    {
        if (_vars.MaxCards > 0)
        {
            if (_cards == null)
            {
                Log.Error("Not allocated.");
                return 0;
            }
            return _vars.MaxCards;
        }
        return 0;
    }

    public bool HasCards()
    {
        return _vars.NumCards > 0;
    }

    public bool IsEmpty()
    {
        return _vars.NumCards <= 0;
    }

    /// <summary>
    /// True only for live cards, that is, an index below NumCards within an allocated array.
    /// </summary>
    public bool DoesCardExist(short cardNum)
    {
        if (cardNum < 0 || cardNum >= _vars.NumCards)
        {
            return false;
        }
        if (cardNum >= _vars.MaxCards)
        {
            return false;
        }
        if (_cards == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// No bounds check is done before the access. An index inside the array but at or above
    /// NumCards returns that spare slot, and any exception is logged with its likely cause before
    /// returning null.
    /// </summary>
    public Card GetCard(short i)
    {
        try
        {
            return _cards[i];
        }
        catch (Exception exception)
        {
            if (i < 0)
            {
                Log.Error("Invalid index: " + i);
            }
            else if (i >= _vars.MaxCards)
            {
                Log.Error("Card " + i + " does not exist (" + _vars.MaxCards);
            }
            else if (i >= _cards.Length)
            {
                Log.Error("Card " + i + " does not exist, and " + _vars.MaxCards + " != " + _cards.Length + ".");
            }
            else if (_cards == null)
            {
                Log.Error("Cards are not allocated.");
            }
            else
            {
                Log.Exception(exception);
            }
            return null;
        }
    }

    public Card GetCard(int i)
    {
        try
        {
            return _cards[i];
        }
        catch (Exception exception)
        {
            if (i < 0)
            {
                Log.Error("Invalid index: " + i);
            }
            else if (i >= _vars.MaxCards)
            {
                Log.Error("Card " + i + " does not exist (" + _vars.MaxCards);
            }
            else if (i >= _cards.Length)
            {
                Log.Error("Card " + i + " does not exist, and " + _vars.MaxCards + " != " + _cards.Length + ".");
            }
            else if (_cards == null)
            {
                Log.Error("Cards are not allocated.");
            }
            else
            {
                Log.Exception(exception);
            }
            return null;
        }
    }

    /// <summary>
    /// The bounds are checked against capacity. With canBeUnset false, an index beyond the live
    /// cards is only noted and the slot is still returned.
    /// </summary>
    public Card GetCard(int cardNum, bool canBeUnset)
    {
        if (cardNum < 0 || cardNum >= _vars.MaxCards)
        {
            Log.Error("No card " + cardNum + " (max cards: " + _vars.MaxCards + ")");
            return null;
        }
        if (!AreCardsAllocated())
        {
            Log.Error("Cards are not allocated.");
            return null;
        }
        if (!canBeUnset)
        {
            if (cardNum < 0 || cardNum >= _vars.NumCards)
            {
                Log.NoteBad("CardGroup::GetCard > No card " + cardNum + " (num cards: " + _vars.NumCards + ").");
            }
        }
        return _cards[cardNum];
    }

    /// <summary>
    /// The top card is the last live slot, NumCards - 1.
    /// </summary>
    public Card GetTopCard(bool showErrorIfDoesNotExist = true)
    {
        if (_vars.NumCards < 1)
        {
            if (showErrorIfDoesNotExist)
            {
                Log.Error("No top card exists.");
            }
            return null;
        }
        if (!AreCardsAllocated())
        {
            return null;
        }
        return _cards[_vars.NumCards - 1];
    }

    /// <summary>
    /// The count is a parameter rather than the group's own NumCards. For example, startZ 0, 5
    /// cards and a Z size of 0.02 give 0.08, and fewer than 2 cards return startZ.
    /// </summary>
    public float GetTopCardHeight(float startZ, short numCards)
    {
        if (numCards < 2)
        {
            return startZ;
        }
        if (!AreCardsAllocated())
        {
            return startZ;
        }
        if (_cardsClass == null)
        {
            Log.Error("No cards class");
            return startZ;
        }
        return startZ + (float)(numCards - 1) * _cardsClass._cardSize.Z;
    }

    /// <summary>
    /// Adds the top card's offset to Pos without applying the group angle.
    /// </summary>
    public float GetTopCardXPos()
    {
        if (_vars.NumCards <= 0)
        {
            return _vars.Pos.X;
        }
        if (!AreCardsAllocated())
        {
            return _vars.Pos.X;
        }
        return _cards[_vars.NumCards - 1]._fixedPos.X + _vars.Pos.X;
    }

    public float GetTopCardYPos()
    {
        if (_vars.NumCards <= 0)
        {
            return _vars.Pos.Y;
        }
        if (!AreCardsAllocated())
        {
            return _vars.Pos.Y;
        }
        return _cards[_vars.NumCards - 1]._fixedPos.Y + _vars.Pos.Y;
    }

    /// <summary>
    /// Stacked groups test only the top card. Other modes scan from the highest index down, so when
    /// cards overlap, the card drawn last wins.
    /// </summary>
    public short GetCardNumberThatCursorIsInside(in Vector2 pos)
    {
        if (!IsSetup())
        {
            return -1;
        }
        if (_vars.NumCards <= 0)
        {
            return -1;
        }
        if (!AreCardsAllocated())
        {
            return -1;
        }

        if (_vars.Align == AlignType.Stacked)
        {
            short topCardNum = (short)(_vars.NumCards - 1);
            if (_cards[topCardNum].IsCursorInside(in pos))
            {
                return topCardNum;
            }
            return -1;
        }

        for (short i = (short)(_vars.NumCards - 1); i >= 0; i--)
        {
            if (_cards[i].IsCursorInside(in pos))
            {
                return i;
            }
        }
        return -1;
    }

    public short GetCardNumberThatPointIsInside(float xpos, float ypos)
    {
        if (!IsSetup())
        {
            return -1;
        }
        if (_vars.NumCards <= 0)
        {
            return -1;
        }
        if (!AreCardsAllocated())
        {
            return -1;
        }

        if (_vars.Align == AlignType.Stacked)
        {
            short topCardNum = (short)(_vars.NumCards - 1);
            if (_cards[topCardNum].IsPointInside(xpos, ypos))
            {
                return topCardNum;
            }
            return -1;
        }

        for (short i = (short)(_vars.NumCards - 1); i >= 0; i--)
        {
            if (_cards[i].IsPointInside(xpos, ypos))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// The base box extends _cardSize_2 each way from Pos. VertFromTop extends it downward to the Y
    /// limit, and HorzFromLeft extends it rightward to the X limit; both hand back the caller's
    /// close coordinate on the free axis. HorzFromCenter spans the first to the last live card.
    /// HorzSpreadFan1 tests only the centre box. Modes not listed, including None, return false.
    /// </summary>
    public bool IsScreenPointInsideGroupArea(float xpos, float ypos, float closeXposRet, float closeYposRet, out float closestX, out float closestY, bool useFirstCardAreaOnlyForHorzSpreadFan = false)
    {
        closestX = 0f;
        closestY = 0f;
        if (!IsSetup())
        {
            return false;
        }
        if (_vars.MaxCards <= 0)
        {
            return false;
        }
        if (!AreCardsAllocated())
        {
            return false;
        }
        if (_cardsClass == null)
        {
            Log.Error("No cards class");
            return false;
        }
        float left = _vars.Pos.X - _cardsClass._cardSize_2.X;
        float right = _vars.Pos.X + _cardsClass._cardSize_2.X;
        float bottom = _vars.Pos.Y - _cardsClass._cardSize_2.Y;
        float top = _vars.Pos.Y + _cardsClass._cardSize_2.Y;
        switch (_vars.Align)
        {
        case AlignType.Stacked:
            if (xpos >= left && xpos < right && ypos > bottom && ypos <= top)
            {
                closestX = _vars.Pos.X;
                closestY = _vars.Pos.Y;
                return true;
            }
            return false;

        case AlignType.VertFromTop:
            if (xpos >= left && xpos < right && ypos <= top && (!_vars.HasYLimit || ypos > _vars.YLimit + _cardsClass._cardSize_2.Y))
            {
                closestX = _vars.Pos.X;
                closestY = closeYposRet;
                return true;
            }
            break;

        case AlignType.HorzFromLeft:
            if (ypos >= bottom && ypos < top && xpos >= left && (!_vars.HasXLimit || xpos < _vars.XLimit - _cardsClass._cardSize_2.X))
            {
                closestY = _vars.Pos.Y;
                closestX = closeXposRet;
                return true;
            }
            break;

        case AlignType.HorzFromCenter:
                if (ypos >= bottom && ypos < top)
                {
                    if (_vars.NumCards < 1)
                    {
                        return false;
                    }
                    if (xpos < _vars.Pos.X + _cards[0]._fixedPos.X - _cardsClass._cardSize_2.X)
                    {
                        return false;
                    }
                    if (xpos > _vars.Pos.X + _cards[_vars.NumCards - 1]._fixedPos.X + _cardsClass._cardSize_2.X)
                    {
                        return false;
                    }
                    closestY = _vars.Pos.Y;
                    closestX = closeXposRet;
                    return true;
                }
                break;
        case AlignType.HorzSpreadFan1:
        {
            if (!useFirstCardAreaOnlyForHorzSpreadFan && _vars.NumCards > 1)
            {
                Log.Error("Needs updating for >1 cards.");
            }
            if (xpos >= left && xpos < right && ypos > bottom && ypos <= top)
            {
                closestX = _vars.Pos.X;
                closestY = _vars.Pos.Y;
                return true;
            }
            break;
        }
        case AlignType.HorzFromRight:
        case AlignType.HorzFanBottom:
        case AlignType.HorzFanTop:
        case AlignType.VertFanLeft:
        case AlignType.VertFanRight:
        case AlignType.HorzSpreadFan2:
            Log.Error("Group alignment " + _vars.Align + " not implemented yet");
            break;
        }
        return false;
    }

    /// <summary>
    /// For an empty group, useOneCardIfEmpty temporarily sets capacity to 1 and adds a King of
    /// Hearts, face up when the value is 2, to measure a single card's footprint. The count,
    /// capacity and array reference are restored and the layout refreshed whether or not this
    /// succeeds.
    /// </summary>
    public bool GetMinMaxPoints(out float minX, out float minY, out float maxX, out float maxY, sbyte useOneCardIfEmpty)
    {
        if (GetNumCards() <= 0)
        {
            minX = 0f;
            minY = 0f;
            maxX = 0f;
            maxY = 0f;
            if (useOneCardIfEmpty != 0)
            {
                Card card = new Card(_cardsClass, useOneCardIfEmpty == 2, Cards.Suit.Hearts, Cards.Rank.King, 0);
                short num = _vars.MaxCards;
                Card[] savedCards = _cards;
                if (_cards != null && _cards.Length == 0)
                {
                    _cards = new Card[] { new Card(_cardsClass) };
                    _cards[0]._parent = this;
                }
                _vars.NumCards = 0;
                _vars.MaxCards = 1;
                if (!AddCard(card, false, false, true))
                {
                    RemoveAllCards();
                    _vars.MaxCards = num;
                    _cards = savedCards;
                    RefreshAlignment();
                    return false;
                }
                bool result = GetMinMaxPoints(out minX, out minY, out maxX, out maxY, 0);
                RemoveAllCards();
                _vars.MaxCards = num;
                _cards = savedCards;
                RefreshAlignment();
                return result;
            }
            return true;
        }
        if (GetNumCards() == 1)
        {
            return _cards[0].GetMinMaxPoints(out minX, out minY, out maxX, out maxY);
        }
        // The bounds are a union over the live cards: y, y2, x and x2 carry minX, minY, maxX and
        // maxY respectively. The result is true if any card reported bounds.
        bool result2 = false;
        float y = 0f;
        float y2 = 0f;
        float x = 0f;
        float x2 = 0f;
        for (int i = 0; i < GetNumCards(); i++)
        {
            if (!_cards[i].GetMinMaxPoints(out var x3, out var y3, out var x4, out var y4))
            {
                continue;
            }
            if (!result2)
            {
                result2 = true;
            }
            if (i == 0)
            {
                y = x3;
                y2 = y3;
                x = x4;
                x2 = y4;
            }
            else
            {
                if (x3 < y)
                {
                    y = x3;
                }
                if (y3 < y2)
                {
                    y2 = y3;
                }
                if (x4 > x)
                {
                    x = x4;
                }
                if (y4 > x2)
                {
                    x2 = y4;
                }
            }
        }
        minX = y;
        minY = y2;
        maxX = x;
        maxY = x2;
        return result2;
    }

    /// <summary>
    /// For example, a min corner of (1,2) and a max of (4,6) give a Dimension at (1,2) with size
    /// 3×4.
    /// </summary>
    public bool GetMinMaxPoints(out Dimension d, sbyte useOneCardIfEmpty)
    {
        if (!GetMinMaxPoints(out var minX, out var minY, out var maxX, out var maxY, useOneCardIfEmpty))
        {
            d = default;
            return false;
        }
        d = new Dimension(minX, minY, maxX - minX, maxY - minY);
        return true;
    }

    /// <summary>
    /// The card's data is copied into the existing slot object at NumCards. Unless copyPosAlso is
    /// set, the slot's previous layout pose is put back from a snapshot. Alignment multipliers are
    /// either copied from the source card or randomised.
    /// </summary>
    public bool AddCard(Card card, bool copyPosAlso, bool copyZrotAndAlignMults, bool updateAlignment)
    {
            if (!IsSetup())
            {
                Log.ErrorNotSetup();
                return false;
            }
            if (card == null)
            {
                Log.ErrorBadParameters();
                return false;
            }

            if (!AreCardsAllocated())
            {
                Log.Error("Cards are not allocated.");
                return false;
            }
            if (_vars.NumCards >= _vars.MaxCards)
            {
                Log.Error("Too many cards in group");
                return false;
            }

            Card tmpCard = _cards[_vars.NumCards];
            Card orig = new Card(tmpCard, true);
            tmpCard.CopyFromOtherCard(in card, true, true, true);
            if (!copyPosAlso)
            {
                Cards.SetCardPosToAnotherCardPos(tmpCard, in orig);
            }
            if (copyZrotAndAlignMults)
            {
                tmpCard._origRot = card._origRot;
                tmpCard._rot = card._rot;
                tmpCard._xGapMult = card._xGapMult;
                tmpCard._yGapMult = card._yGapMult;
                tmpCard._extraSpacing.X = card._extraSpacing.X;
                tmpCard._extraSpacing.Y = card._extraSpacing.Y;
            }
            else
            {
                tmpCard.InitRandomAligments();
            }
            tmpCard._parent = this;
            _vars.NumCards++;

            // In a stack, only the top card keeps a random Z tilt. For example, adding a fourth
            // card resets slot 2's tilt to 0.
            if (_vars.Align == AlignType.Stacked && _vars.NumCards > 1)
            {
                _cards[_vars.NumCards - 2]._zAngleRandomAdjust = 0f;
                _cards[_vars.NumCards - 2].UpdateMatrix();
            }
            UpdateVars(updateAlignment);
            return true;

    }

    public bool AddCard(bool faceUp, Cards.Suit suit, Cards.Rank rank, sbyte deckNum = 0, bool updateAlignment = true)
    {
        Card c = new Card(_cardsClass, faceUp, suit, rank, deckNum);
        return AddCard(c, false, false, updateAlignment);
    }

    /// <summary>
    /// Positions at or past the end append through AddCard. Otherwise the slots from pos upward are
    /// copied up by one, and the slot at pos receives a new card that takes that slot's former
    /// pose. For example, with 3 cards, inserting at 1 copies 2→3 and 1→2 first.
    /// </summary>
    public bool InsertCard(Card card, short pos, bool copyPosAlso, bool copyZrotAndAlignMults, bool updateAlignment)
    {
        if (!IsSetup())
        {
            return false;
        }
        if (card == null)
        {
            return false;
        }
        if (!AreCardsAllocated())
        {
            return false;
        }
        if (_vars.NumCards >= _vars.MaxCards)
        {
            Log.Error("Too many cards in group");
            return false;
        }
        if (pos >= _vars.NumCards)
        {
            return AddCard(card, copyPosAlso, copyZrotAndAlignMults, updateAlignment);
        }
        if (_vars.NumCards > 0)
        {
            for (short j = (short)(_vars.NumCards - 1); j >= pos; j = (short)(j - 1))
            {
                _cards[j + 1] = new Card(_cards[j], true);
            }
        }
        Card orig = new Card(_cards[pos], true);
        _cards[pos] = new Card(card, false);
        if (!copyPosAlso)
        {
            Cards.SetCardPosToAnotherCardPos(_cards[pos], in orig);
        }
        if (copyZrotAndAlignMults)
        {
            _cards[pos]._origRot = card._origRot;
            _cards[pos]._rot = card._rot;
            _cards[pos]._xGapMult = card._xGapMult;
            _cards[pos]._yGapMult = card._yGapMult;
            _cards[pos]._extraSpacing.X = card._extraSpacing.X;
            _cards[pos]._extraSpacing.Y = card._extraSpacing.Y;
        }
        else
        {
            _cards[pos].InitRandomAligments();
        }
        _cards[pos]._parent = this;
        _vars.NumCards++;
        UpdateVars(updateAlignment);
        return true;
    }

    /// <summary>
    /// Later cards are shifted down by copying, and the old last slot keeps a stale copy above
    /// NumCards. Removing the last card goes through RemoveCardFromEnd, which always re-aligns.
    /// </summary>
    public bool RemoveCard(short cardNum, bool updateAlignment = true)
    {
        if (!IsSetup())
        {
            return false;
        }
        if (_vars.NumCards <= 0)
        {
            Log.Error("No cards in group");
            return false;
        }
        if (!AreCardsAllocated())
        {
            return false;
        }
        if (cardNum < 0 || cardNum >= _vars.NumCards || cardNum >= _vars.MaxCards)
        {
            Log.Error("Card num invalid " + cardNum + " [" + _vars.NumCards + "]");
            return false;
        }
        if (cardNum == _vars.NumCards - 1)
        {
            return RemoveCardFromEnd();
        }
        for (short i = (short)(cardNum + 1); i < _vars.NumCards; i++)
        {
            _cards[i - 1] = new Card(_cards[i], true);
        }
        _vars.NumCards--;
        UpdateVars(updateAlignment);
        return true;
    }

    /// <summary>
    /// The loop does not stop at the first match, so the last matching card is the one removed.
    /// </summary>
    public bool RemoveCard(Cards.Suit suit, Cards.Rank rank, byte deckNum, bool updateAlignment)
    {
        if (!IsSetup())
        {
            Log.Error("Card group not setup");
            return false;
        }
        if (_vars.NumCards <= 0)
        {
            Log.Error("No cards in group");
            return false;
        }
        if (!AreCardsAllocated())
        {
            return false;
        }
        short num = -1;
        for (short i = 0; i < _vars.NumCards; i++)
        {
            if (_cards[i].Is(suit, rank, deckNum))
            {
                num = i;
            }
        }
        if (num < 0)
        {
            Log.Error("Card (" + suit + " " + rank + ": " + deckNum + ") not found in group");
            return false;
        }
        return RemoveCard(num, updateAlignment);
    }

    /// <summary>
    /// Cards are not erased; their slots keep their contents, RemovingCard only clears the
    /// double-sided render flag, and the count drops to 0.
    /// </summary>
    public bool RemoveAllCards()
    {
        if (!IsSetup())
        {
            return false;
        }
        if (_vars.NumCards <= 0)
        {
            return true;
        }
        if (!AreCardsAllocated())
        {
            return false;
        }
        for (short i = 0; i < _vars.NumCards; i++)
        {
            RemovingCard(i);
        }
        _vars.NumCards = 0;
        UpdateVars(true);
        return true;
    }

    public bool RemoveCardFromEnd()
    {
        if (!IsSetup())
        {
            return false;
        }
        if (_vars.NumCards <= 0)
        {
            Log.Error("No cards in group");
            return false;
        }
        if (!AreCardsAllocated())
        {
            return false;
        }
        RemovingCard((short)(_vars.NumCards - 1));
        _vars.NumCards--;
        UpdateVars(true);
        return true;
    }

    private void RemovingCard(short cardNum)
    {
        if (cardNum >= 0 && cardNum < _vars.MaxCards)
        {
            _cards[cardNum]._renderBothSides = false;
        }
    }

    public bool HasCard(Cards.Suit suit, Cards.Rank rank, byte deckNum)
    {
        if (!IsSetup())
        {
            return false;
        }
        if (_vars.NumCards <= 0)
        {
            return false;
        }
        if (!AreCardsAllocated())
        {
            return false;
        }
        for (short i = 0; i < _vars.NumCards; i++)
        {
            if (_cards[i].Is(suit, rank, deckNum))
            {
                return true;
            }
        }
        return false;
    }

    public bool HasCard(Cards.Suit suit, Cards.Rank rank)
    {
        if (!IsSetup())
        {
            return false;
        }
        if (_vars.NumCards <= 0)
        {
            return false;
        }
        if (!AreCardsAllocated())
        {
            return false;
        }
        for (short i = 0; i < _vars.NumCards; i++)
        {
            if (_cards[i].Is(suit, rank))
            {
                return true;
            }
        }
        return false;
    }

    public bool HasSuit(Cards.Suit suit)
    {
        if (!IsSetup())
        {
            return false;
        }
        if (_vars.NumCards <= 0)
        {
            return false;
        }
        if (!AreCardsAllocated())
        {
            return false;
        }
        for (short i = 0; i < _vars.NumCards; i++)
        {
            if (_cards[i]._suit == suit)
            {
                return true;
            }
        }
        return false;
    }

    public short GetCardNumberForFirstOccurenceOfSuitAndRank(Cards.Suit suit, Cards.Rank rank)
    {
        if (!IsSetup())
        {
            Log.ErrorNotSetup();
            return -1;
        }
        if (_vars.NumCards <= 0)
        {
            Log.ErrorDoesNotExist();
            return -1;
        }
        if (!AreCardsAllocated())
        {
            Log.ErrorNotSetup();
            return -1;
        }
        for (short i = 0; i < _vars.NumCards; i++)
        {
            if (_cards[i].Is(suit, rank))
            {
                return i;
            }
        }
        Log.ErrorDoesNotExist();
        return -1;
    }

    /// <summary>
    /// Returns how many leading slots are worth storing: up to the last slot that has a rank, or
    /// the last unset slot that differs from the previous unset snapshot. For example, 10 ranked
    /// cards followed by 42 identical blanks give 11, and SetupFromCompactCardGroup copies the 11th
    /// entry back into the rest. ignoreEmptyPositions is passed through to Card.Is.
    /// </summary>
    private int GetNumCardsPresent(bool ignoreEmptyPositions)
    {
        if (_cards == null || _cards.Length == 0 || _vars.MaxCards <= 0)
        {
            return 0;
        }
        int num = -1;
        Card.Compact? compact;
        compact = null;
        for (int i = 0; i < _cards.Length; i++)
        {
            if (_cards[i]._rank > Cards.Rank.Unset)
            {
                num = i;
            }
            else if (!compact.HasValue)
            {
                num = i;
                compact = _cards[i].FillCompactCard();
            }
            else if (!_cards[i].Is(compact.Value, ignoreEmptyPositions))
            {
                num = i;
                compact = _cards[i].FillCompactCard();
            }
        }
        return num + 1;
    }

    /// <summary>
    /// VarsPartial carries Vars, but Pos and AlignGap are ignored by protobuf and travel in their
    /// own fields. FullCardsArraySize is -1 for a null array, otherwise MaxCards. It returns null
    /// when MaxCards is negative.
    /// </summary>
    public Compact FillCompactCardGroup(bool ignoreEmptyPositions = false)
    {
        Compact compact = new Compact
        {
            Name = _name,
            VarsPartial = _vars,
            CardSpaceModelNum = _cardSpaceModelNum,
            VarsPos = (SerializableVector3)_vars.Pos,
            VarsAlignGap = (SerializableArray2)_vars.AlignGap
        };
        if (_vars.MaxCards < 0)
        {
            Log.Error("Problem in max cards: " + _vars.MaxCards);
            return null;
        }
        if (_cards == null)
        {
            compact.FullCardsArraySize = -1;
        }
        else
        {
            compact.FullCardsArraySize = _vars.MaxCards;
        }
        int numCardsPresent = GetNumCardsPresent(ignoreEmptyPositions);
        if (compact.FullCardsArraySize >= 0)
        {
            compact.Cards = new Card.Compact[numCardsPresent];
            for (int i = 0; i < numCardsPresent; i++)
            {
                compact.Cards[i] = _cards[i].FillCompactCard();
            }
        }
        return compact;
    }

    /// <summary>
    /// Fills an existing snapshot, reusing its Cards array when the length already matches, and
    /// setting Cards to null when the group has no array.
    /// </summary>
    public bool FillCompactCardGroup(ref Compact compact, bool ignoreEmptyPositions = false)
    {
        if (compact == null)
        {
            Log.ErrorDoesNotExist();
            return false;
        }
        if (_vars.MaxCards < 0)
        {
            Log.Error("Problem in max cards: " + _vars.MaxCards);
            return false;
        }
        compact.Name = _name;
        compact.VarsPartial = _vars;
        compact.CardSpaceModelNum = _cardSpaceModelNum;
        compact.VarsPos = (SerializableVector3)_vars.Pos;
        compact.VarsAlignGap = (SerializableArray2)_vars.AlignGap;
        if (_cards == null)
        {
            compact.FullCardsArraySize = -1;
        }
        else
        {
            compact.FullCardsArraySize = _vars.MaxCards;
        }
        int numCardsPresent = GetNumCardsPresent(ignoreEmptyPositions);
        if (compact.FullCardsArraySize >= 0)
        {
            if (compact.Cards == null || compact.Cards.Length != numCardsPresent)
            {
                compact.Cards = new Card.Compact[numCardsPresent];
            }
            for (int i = 0; i < numCardsPresent; i++)
            {
                compact.Cards[i] = _cards[i].FillCompactCard();
            }
        }
        else
        {
            compact.Cards = null;
        }
        return true;
    }

    /// <summary>
    /// Validates the counts and sizes before overwriting anything. With capacity, slots are
    /// reallocated as needed and filled from the snapshot, and a shorter list is padded by
    /// repeating its last entry. With no capacity, a size of 0 gives an empty array and -1 gives
    /// null. The layout is not re-run here.
    /// </summary>
    public bool SetupFromCompactCardGroup(in Compact cgc)
    {
        if (cgc == null)
        {
            Log.ErrorDoesNotExist();
            return false;
        }
        if (cgc.VarsPartial.NumCards < 0)
        {
            Log.Error("Invalid num cards in compact card group");
            return false;
        }
        int maxCards = cgc.VarsPartial.MaxCards;
        if (maxCards < 0)
        {
            Log.Error("Invalid max cards in compact card group (" + maxCards + ").");
            return false;
        }
        if (maxCards > 0 && cgc.FullCardsArraySize != maxCards)
        {
            Log.Error("Invalid full cards array size in compact card group (" + maxCards + ", " + cgc.FullCardsArraySize + ").");
            return false;
        }
        if (maxCards > 0 && (cgc.Cards == null || cgc.Cards.Length < 1))
        {
            Log.Error("Invalid cards array size in compact card group (" + maxCards + ", " + cgc.Cards?.Length + ").");
            return false;
        }
        _name = cgc.Name;
        _vars = cgc.VarsPartial;
        _vars.Pos = (Vector3)cgc.VarsPos;
        _vars.AlignGap = (Array2)cgc.VarsAlignGap;
        _cardSpaceModelNum = cgc.CardSpaceModelNum;
        if (_vars.MaxCards > 0)
        {
            if (!SetMaxCards(_vars.MaxCards))
            {
                return false;
            }
            if (cgc.Cards.Length == _vars.MaxCards)
            {
                for (int j = 0; j < _vars.MaxCards; j++)
                {
                    _cards[j].SetupFromCompactCard(in cgc.Cards[j]);
                }
            }
            else if (cgc.Cards.Length < _vars.MaxCards)
            {
                for (int j = 0; j < cgc.Cards.Length; j++)
                {
                    _cards[j].SetupFromCompactCard(in cgc.Cards[j]);
                }
                for (int j = cgc.Cards.Length; j < _vars.MaxCards; j++)
                {
                    _cards[j].SetupFromCompactCard(in cgc.Cards[cgc.Cards.Length - 1]);
                }
            }
            else
            {
                // A snapshot with more cards than capacity is logged, and its cards are not
                // applied.
                Log.ErrorInternalError();
            }
        }
        else
        {
            _vars.MaxCards = 0;
            if (cgc.FullCardsArraySize == 0)
            {
                _cards = new Card[0];
            }
            else if (cgc.FullCardsArraySize == -1)
            {
                _cards = null;
            }
            else
            {
                Log.Error("Invalid value in array size: " + cgc.FullCardsArraySize);
            }
        }
        UpdatePointers(_cardsClass);
        UpdateMatrix();
        return true;
    }

    /// <summary>
    /// Makes this group a copy of the other one: vars, space model, matrix and cards. The cards
    /// keep the other group as parent; callers that keep them point them back at this group.
    /// Without copyToMaxCards only the first NumCards slots are copied.
    /// </summary>
    public bool CopyFromOtherCardGroup(CardGroup other, bool copyNameAlso = true, bool copyCardsPosAlso = true, bool copyCardsZrotAndAlignMultsAlso = true, bool copyToMaxCards = true)
    {
        if (other == null)
        {
            Log.ErrorBadParameters();
            return false;
        }
        if (copyNameAlso)
        {
            _name = other._name;
        }
        _vars = other._vars;
        _cardSpaceModelNum = other._cardSpaceModelNum;
        _cardsNeedToCatchup = other._cardsNeedToCatchup;
        _matrix = other._matrix;
        if (other._cards == null)
        {
            _cards = null;
            return true;
        }
        // The array is reallocated only when lengths differ, and new slots use this group's owner
        // rather than the other group's.
        if (_cards == null || _cards.Length != other._cards.Length)
        {
            _cards = new Card[other._cards.Length];
            for (int i = 0; i < _cards.Length; i++)
            {
                _cards[i] = new Card(_cardsClass);
            }
        }
        // For example, 5 live cards in 52 slots copy 52 slots with copyToMaxCards and 5 without.
        int numToCopy = copyToMaxCards ? _cards.Length : System.Math.Min(_vars.NumCards, _cards.Length);
        for (int i = 0; i < numToCopy; i++)
        {
            _cards[i].CopyFromOtherCard(in other._cards[i], true, copyCardsPosAlso, copyCardsZrotAndAlignMultsAlso);
        }
        return true;
    }

    /// <summary>
    /// Order-sensitive: the lengths must match NumCards and each position must hold the same card.
    /// </summary>
    public bool Is(CardBasicGroup cbg)
    {
        if (cbg == null)
        {
            Log.ErrorBadParameters();
            return false;
        }
        if (cbg.Length != _vars.NumCards)
        {
            return false;
        }
        for (int i = 0; i < _vars.NumCards; i++)
        {
            if (!cbg.Cards[i].Is(_cards[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// numCards must not exceed the array's length, and it must equal NumCards for a match.
    /// </summary>
    public bool Is(Card.Basic[] cards, int numCards)
    {
        if (cards == null || numCards < 0)
        {
            Log.ErrorBadParameters();
            return false;
        }
        if (numCards > cards.Length)
        {
            Log.ErrorInternalError();
            return false;
        }
        if (numCards != _vars.NumCards)
        {
            return false;
        }
        for (int i = 0; i < numCards; i++)
        {
            if (!cards[i].Is(_cards[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// A different length allocates fresh empty slots and drops the old contents, while the same
    /// length keeps them. Either way, every slot is re-parented.
    /// </summary>
    public bool SetMaxCards(short maxCards)
    {
        if (maxCards <= 0)
        {
            Log.Error("Invalid max cards num: " + maxCards);
            return false;
        }
        if (_vars.NumCards > maxCards)
        {
            Log.Error("Invalid num cards " + _vars.NumCards + " (new max:" + maxCards + ").");
            return false;
        }
        if (_cards == null || _cards.Length != maxCards)
        {
            _cards = new Card[maxCards];
            for (int i = 0; i < _cards.Length; i++)
            {
                _cards[i] = new Card(_cardsClass);
            }
        }
        _vars.MaxCards = maxCards;
        for (short i = 0; i < _vars.MaxCards; i++)
        {
            _cards[i]._parent = this;
        }
        return true;
    }

    public bool SetMaxCardsToZero()
    {
        if (_vars.NumCards > 0)
        {
            Log.Error(_vars.NumCards + " exist.");
            return false;
        }
        if (_cards == null || _cards.Length != 0)
        {
            _cards = new Card[0];
        }
        _vars.MaxCards = 0;
        return true;
    }

    /// <summary>
    /// A count above capacity is logged and the capacity grown to match. For example, setting 60 on
    /// a 52-slot group allocates 60 fresh slots and discards the old contents.
    /// </summary>
    public bool SetNumCards(short numCards)
    {
        if (numCards < 0)
        {
            Log.Error("Bad numCards " + numCards + ".");
            return false;
        }
        if (numCards > _vars.MaxCards)
        {
            Log.Error(numCards + " > max " + _vars.MaxCards);
            SetMaxCards(numCards);
        }
        _vars.NumCards = numCards;
        return true;
    }

    /// <summary>
    /// Logs the prefix, the name and the live count, followed by the cards' display strings
    /// separated by spaces.
    /// </summary>
    public void Print(string prefix)
    {
        string text = "";
        for (short i = 0; i < _vars.NumCards; i++)
        {
            Card card = _cards[i];
            text += card.GetDisplayString();
            if (i < _vars.NumCards - 1)
            {
                text = text + " ";
            }
        }
        Log.InfoShort(prefix + "[" + _name + "(" + _vars.NumCards + "): " + text);

    }

    /// <summary>
    /// Resets every slot but keeps the array, and zeroes both counts.
    /// </summary>
    public void FreeAllCards()
    {
        if (_cards != null)
        {
            for (int i = 0; i < _cards.Length; i++)
            {
                _cards[i].Reset();
            }
        }
        _vars.MaxCards = 0;
        _vars.NumCards = 0;
    }

    /// <summary>
    /// Resets all slots, then the vars without touching the owner, and leaves no space model or
    /// card space type.
    /// </summary>
    public void Exit(bool resetVars = true)
    {
        if (_cards != null)
        {
            for (int i = 0; i < _cards.Length; i++)
            {
                _cards[i].Reset();
            }
        }
        Reset(null, false, false, resetVars);
        _cardsNeedToCatchup = false;
        _cardSpaceModelNum = -1;
        _vars.CardSpaceType = Cards.CardSpaceType.None;
    }

    /// <summary>
    /// Protobuf member numbers identify the fields in saved data, so existing numbers must stay
    /// fixed. Pos and AlignGap are excluded here and stored through Compact.VarsPos and
    /// VarsAlignGap.
    /// </summary>
    [ProtoContract]
    [System.Reflection.Obfuscation]
    public struct Vars
    {
        /// <summary>
        /// 1 means set up and 0 means not; IsSetup logs any other value.
        /// </summary>
        [ProtoMember(1)]
        public byte Setup;
        [ProtoMember(2)]
        public short MaxCards;
        [ProtoMember(3)]
        public short NumCards;
        [ProtoMember(4)]
        public short AnimSetGroupNum;
        [ProtoIgnore]
        public Vector3 Pos;
        [ProtoMember(5)]
        public float StackHeight;
        [ProtoMember(6)]
        public AlignType Align;
        [ProtoMember(7)]
        public float Angle;
        [ProtoMember(8)]
        public float SpreadFanAngleMult;
        [ProtoMember(9)]
        public float SpreadFanSpreadMult;
        [ProtoMember(10)]
        public bool SpreadUseNumCards;
        /// <summary>
        /// Index 0 (V0) is the face-up gap and index 1 (V1) is the face-down gap, both set by
        /// UpdateAlignment.
        /// </summary>
        [ProtoIgnore]
        public Array2 AlignGap;
        /// <summary>
        /// A value of 0 means fall back to capacity, or in HorzFromCenter, to a single-card-wide
        /// row.
        /// </summary>
        [ProtoMember(11)]
        public short NumCardsForAligning;
        [ProtoMember(12)]
        public bool RenderSpaceIfEmpty;
        [ProtoMember(13)]
        public Cards.CardSpaceType CardSpaceType;
        [ProtoMember(14)]
        public short UserData1;
        [ProtoMember(15)]
        public short UserData2;
        [ProtoMember(16)]
        public short UserData3;
        [ProtoMember(17)]
        public bool RotateReverse;
        [ProtoMember(18)]
        public float FaceUpGapMult;
        [ProtoMember(19)]
        public float BackUpGapMult;
        [ProtoMember(20)]
        public bool HasXLimit;
        [ProtoMember(21)]
        public float XLimit;
        [ProtoMember(22)]
        public bool HasYLimit;
        [ProtoMember(23)]
        public float YLimit;
        [ProtoMember(24)]
        public bool MaxRenderYSet;
        [ProtoMember(25)]
        public float MaxRenderY;
        [ProtoMember(26)]
        public float MaxRenderH;
        [ProtoMember(27)]
        public bool MaxRenderXSet;
        [ProtoMember(28)]
        public float MaxRenderX;
        [ProtoMember(29)]
        public float MaxRenderW;
        [ProtoMember(30)]
        public float SpreadFanVar1;
        [ProtoMember(31)]
        public float SpreadFanVar2;
        [ProtoMember(32)]
        public float SpreadFanVar3;
        [ProtoMember(33)]
        public float SpreadFanVar4;
        /// <summary>
        /// Sets only the non-zero defaults and clears nothing, so callers zero the struct first
        /// when they want a full reset.
        /// </summary>
        public void Init()
        {
            AnimSetGroupNum = -1;
            SpreadFanAngleMult = 1f;
            SpreadFanSpreadMult = 1f;
            SpreadFanVar1 = 1f;
            SpreadFanVar2 = 1f;
            SpreadFanVar3 = 1f;
            SpreadFanVar4 = 1f;
            CardSpaceType = Cards.CardSpaceType.None;
        }
    }

    /// <summary>
    /// A serialisable snapshot of one group: name, vars, the separately stored position and gaps,
    /// the space model and the trimmed card list.
    /// </summary>
    [ProtoContract]
    [System.Reflection.Obfuscation]
    public class Compact
    {
        [ProtoMember(1)]
        public string Name;
        [ProtoMember(2)]
        public Vars VarsPartial;
        [ProtoMember(3)]
        public SerializableVector3 VarsPos;
        [ProtoMember(4)]
        public SerializableArray2 VarsAlignGap;
        [ProtoMember(5)]
        public short CardSpaceModelNum;
        [ProtoMember(6)]
        public int FullCardsArraySize;
        [ProtoMember(7)]
        public Card.Compact[] Cards;

        /// <summary>
        /// Compares the name, the card list lengths, each card's suit, rank and face-up state, and
        /// the full array size. Vars and positions are not compared.
        /// </summary>
        public bool HasTheSameCardsAs(CardGroup.Compact c, bool showErrorsIfNotTheSame = false)
        {
            if (c.Name != Name)
            {
                if (showErrorsIfNotTheSame)
                {
                    Log.Error("Names not the same (" + c.Name + " != " + Name + ").");
                }
                return false;
            }
            if (!ArrayUtilites.HaveArraysTheSameLength(c.Cards, Cards, "Cards", true, showErrorsIfNotTheSame))
            {
                return false;
            }
            if (Cards != null)
            {
                for (int i = 0; i < Cards.Length; i++)
                {
                    ref Card.Compact ifNotTheSame = ref c.Cards[i];
                    ref Card.Compact r = ref Cards[i];
                    if (ifNotTheSame.Suit != r.Suit || ifNotTheSame.Rank != r.Rank || ifNotTheSame.FaceUp != r.FaceUp)
                    {
                        if (showErrorsIfNotTheSame)
                        {
                            Log.Error($"Card {i} is not the same ({ifNotTheSame.Suit}, {ifNotTheSame.Rank}, {ifNotTheSame.FaceUp} != {r.Suit}, {r.Rank}, {r.FaceUp}).");
                        }
                        return false;
                    }
                }
            }
            if (c.FullCardsArraySize != FullCardsArraySize)
            {
                if (showErrorsIfNotTheSame)
                {
                    Log.Error($"FullCardsArraySize is not the same ({c.FullCardsArraySize} != {FullCardsArraySize}).");
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// For example, "Deck [11] 10 (52)", or "(unset)" in place of the count when Cards is null.
        /// </summary>
        public override string ToString()
        {
            return (Name.HasContent() ? (Name + " ") : "") + ((Cards != null) ? $"[{Cards.Length}]" : "(unset)") + $" {VarsPartial.NumCards} ({VarsPartial.MaxCards})";
        }
    }

    /// <summary>
    /// The order is relied on: AlignmentIsHorizontal tests a range from HorzFromLeft to HorzFanTop,
    /// and UpdateAlignment compares None as 0.
    /// </summary>
    [System.Reflection.Obfuscation]
    public enum AlignType
    {
        None,
        Stacked,
        VertFromTop,
        HorzFromLeft,
        HorzFromRight,
        HorzFromCenter,
        HorzFanBottom,
        HorzFanTop,
        VertFanLeft,
        VertFanRight,
        HorzSpreadFan1,
        HorzSpreadFan2
    };
}
}
