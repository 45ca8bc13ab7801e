/*
 * Works out, for the current solitaire game, which plays a tutorial should point at, and draws
 * them as fading arrows with a short hint text. Setup builds a list of play parts for the current
 * game, either written out here per game family or read from a JSON .tut file. Each part names a
 * source place, an optional target place, a priority and a TutPlayPartType rule set.
 * CalcAvailMoves calls AddArrows, which tests candidate source cards against target groups using
 * the game's own selection checks and CalcMoveWeight, and keeps only the highest-weighted moves in
 * _moves. Tick then cycles the fade, the shown arrow and the text line, and Render draws them;
 * Setup must run before CalcAvailMoves, because AddArrows reads the parts Setup stored under the
 * current game number.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Engine;
using Math = System.Math;

namespace Solitaire.Core
{
    public class TutPlay
    {
        /// <summary>
        /// LoadPlayPartsFromFile compares this with the Version field of a loaded .tut file and
        /// rejects the file on any other value, so a change to the file layout needs this number
        /// and the data files changed together.
        /// </summary>
        public const int FILE_DATA_VERSION = 700;

        /// <summary>
        /// TP_MAX_MOVES caps how many entries _moves may hold; AddArrows checks it before adding a
        /// two-card move and SetupArrow returns early once it is reached. TP_MAX_ARROW_SEGS sizes
        /// every move's ArrowSegs array, and SetupArrow uses at most one fewer segments, so its
        /// segment count plus one centre points still fit.
        /// </summary>
        public const int
            TP_MAX_MOVES = 52,
            TP_MAX_ARROW_SEGS = 30;

        /// <summary>
        /// Game that owns this tutorial; it supplies the program clock, tutorials object, font,
        /// graphics, card sizes and animation state used throughout.
        /// </summary>
        SolGame _game;
        GenClass _gen;
        /// <summary>
        /// Read once in the constructor from _gen.GenCurrent. AddArrows, CalcMoveWeight, Tick and
        /// Render use this cached reference, while a few checks in AddArrows and
        /// ShouldProcessPlayPart read _gen.GenCurrent afresh.
        /// </summary>
        GenClass.Gen _genCurrent;
        /// <summary>
        /// One TutPlaySet per game number, built by InitGamePlaysArray. SetPlayPart only ever adds
        /// to the entry of the current game, and Exit rebuilds the whole array, so parts never pile
        /// up across Setup calls.
        /// </summary>
        TutPlaySet[] _gamePlays;
        /// <summary>
        /// Index into _moves of the arrow shown when arrows are not shown together. Tick advances
        /// and wraps it; Render and the text timer read it. It stays 0 when all arrows are shown
        /// together, because Tick only advances it when _showArrowsTogether is false.
        /// </summary>
        int _curMove;
        /// <summary>
        /// When true, Render draws every move at once in rotating colours; when false, one move is
        /// drawn and Tick cycles through them. Setup sets it per game, or the file's ArrowsTogether
        /// field sets it.
        /// </summary>
        bool _showArrowsTogether;
        /// <summary>
        /// Program time at which Tick next acts: either the end of the wait before a fade-in, or
        /// the moment to fade out and switch to the next move.
        /// </summary>
        double _moveChangeTime;
        /// <summary>
        /// Fade factor from 0 to 1; RenderMoveArrow multiplies it into the arrow alpha.
        /// </summary>
        float _arrowBlend;
        /// <summary>
        /// Fade state read by Tick: 1 fading in, -1 fading out, 0 steady, and 99 waiting until
        /// _moveChangeTime before fading in again.
        /// </summary>
        sbyte _arrowBlendDir;
        /// <summary>
        /// Which of the current part's three texts is shown, from 0 to 2; Tick advances it on a
        /// timer and drops back to 0 on an empty text.
        /// </summary>
        int _textNum;
        /// <summary>
        /// Program time at which Tick moves on to the next text line.
        /// </summary>
        double _textChangeTime;
        /// <summary>
        /// Candidate moves found by AddArrows, at most TP_MAX_MOVES entries; cleared by
        /// CalcAvailMoves and Exit.
        /// </summary>
        List<TutMove> _moves = new List<TutMove>();

        /// <summary>
        /// Two points for one step along a curved arrow. SetupArrow first stores a centre-line
        /// point in Points[0], then replaces Points[0] and Points[1] with the two edges of the
        /// arrow band at that step.
        /// </summary>
        public class ArrowSegPoints
        {
            public Microsoft.Xna.Framework.Vector2[] Points =
                new Microsoft.Xna.Framework.Vector2[2];

            public ArrowSegPoints() { }
        }

        /// <summary>
        /// One suggested play. Two-card moves have a source group and card; click-only moves (deck
        /// clicks, removing a king) leave FromGroup and FromCard null with FromGroupNum and
        /// FromCardNum at -1, and aim the arrow at the target group instead.
        /// </summary>
        public class TutMove
        {
            /// <summary>
            /// Card references are cached alongside their group and index numbers so
            /// UpdatePointersOnGenCurrentChange can fetch the cards again from the stored indices.
            /// </summary>
            public CardsCore.CardGroup FromGroup;
            public CardsCore.Card FromCard;
            public int FromGroupNum, FromCardNum;
            public CardsCore.CardGroup ToGroup;
            public CardsCore.Card ToCard;
            public int ToGroupNum, ToCardNum;
            /// <summary>
            /// Score from CalcMoveWeight. Click-only moves start at 0 and are scored during the
            /// pruning pass at the end of AddArrows.
            /// </summary>
            public float Weight;
            /// <summary>
            /// True when the source card is the top card of its group; otherwise SetupArrow starts
            /// the arrow a quarter card height lower.
            /// </summary>
            public bool FromCenterOfCard;
            /// <summary>
            /// Straight-line length set by SetupArrow; RenderMoveArrow skips any move whose length
            /// is 0 or less, which includes moves SetupArrow left untouched.
            /// </summary>
            public float ArrowLen;
            /// <summary>
            /// Zero means the straight, matrix-drawn arrow; more than one means the curved band
            /// built from ArrowSegs.
            /// </summary>
            public int NumArrowSegs;
            public ArrowSegPoints[] ArrowSegs;
            /// <summary>
            /// Transform for the straight arrow: a unit quad centred on the origin is scaled to the
            /// arrow length, rotated and moved to the start point.
            /// </summary>
            public Microsoft.Xna.Framework.Matrix ArrowMat;
            /// <summary>
            /// Play part that produced this move; Tick and Render take the hint texts from it.
            /// </summary>
            public TutPlayPart Tpp;

            public TutMove()
            {
                // All TP_MAX_ARROW_SEGS entries are created up front, so SetupArrow can write any
                // index below that size without allocating.
                ArrowSegs = new ArrowSegPoints[TP_MAX_ARROW_SEGS];

                for (int a = 0; a < TP_MAX_ARROW_SEGS; a++)
                {
                    ArrowSegs[a] = new ArrowSegPoints();
                }
            }
        }

        /// <summary>
        /// Per-call cache for ShouldProcessPlayPart. One instance lives for a single AddArrows
        /// call, so the empty-tableau scan runs at most once per call, however many parts ask for
        /// it.
        /// </summary>
        private class ShouldProcessPlayPartVars
        {
            /// <summary>
            /// Null means not checked yet; after the first check it holds whether any tableau of
            /// the current game state is empty.
            /// </summary>
            public bool? HasEmptyTableau;

            public ShouldProcessPlayPartVars() { }
        }

        /// <summary>
        /// Times are in seconds and are scaled by Tick's change-time multiplier. For example, with
        /// one move the multiplier is 52/53, so an arrow stays up about 0.98 s; with 27 moves it is
        /// 26/53, about 0.49 s.
        /// </summary>
        const double
            TP_ARROW_CHANGE_TIME     = 1.0,
            TP_ARROW_CHANGE_WAIT     = 0.4,
            TP_ARROW_FADE_IN_RATE    = 6.0,
            TP_ARROW_FADE_OUT_RATE   = 8.0;

        /// <summary>
        /// The two multipliers set the offset of a click arrow's start from its group, as fractions
        /// of card width and height; SetupArrow also reuses the X one as the bulge of curved
        /// arrows.
        /// </summary>
        const float
            TP_ARROW_BLEND           = 0.5f,
            TP_TEXT_BLEND            = 0.8f,
            TP_SINGLE_CARD_ARROW_X_MULT = 0.3f,
            TP_SINGLE_CARD_ARROW_Y_MULT = 0.8f;

        /// <summary>
        /// Seconds each hint line stays up before Tick moves to the next line.
        /// </summary>
        const double TP_TEXT_CHANGE_TIME = 3.0;

        /// <summary>
        /// Rule presets passed to SetPlayPart. They are struct fields, and Setup works on local
        /// copies, so tweaks made there never change these fields. This one sets no card rule and
        /// adds only ExtraWeight 1, so any play that passes the game's own checks still gets a
        /// positive weight.
        /// </summary>
        TutPlayPartType TPPT_ANY_PLAY = new TutPlayPartType
        (
            oneOnly:            0,
            oneOnlyWeight:      0,
            sameSuit:           0,
            sameSuitWeight:     0,
            sameColour:         0,
            sameColourWeight:   0,
            sameRank:           0,
            sameRankWeight:     0,
            rankHigher:         0,
            ranksAreWrapped:    0,
            rankHigherWeight:   0,
            toMustBeEmpty:      0,
            toCardNeedsRankDummy: 0,
            toSpaceNeedsRank:   0,
            anyCardInGroup:     0,
            awardShowNewCard:   0,
            awardSpaces:        0,
            clickOnEmptyDeck:   0,
            customRule:         0,
            customRuleWeight:   0.0f,
            extraWeight:        1.0f
        );

        /// <summary>
        /// Needs the same suit (SameSuit 2) and a one-step rank move downward as judged by
        /// AreRanksSequentialDown (RankHigher -1). ToMustBeEmpty -1 rules out empty targets. Each
        /// satisfied rule adds its weight times 20.
        /// </summary>
        TutPlayPartType TPPT_SAME_SUIT_RANK_LOWER = new TutPlayPartType
        (
            oneOnly:            0,
            oneOnlyWeight:      0,
            sameSuit:           2,
            sameSuitWeight:     1,
            sameColour:         0,
            sameColourWeight:   0,
            sameRank:           0,
            sameRankWeight:     0,
            rankHigher:         -1,
            ranksAreWrapped:    0,
            rankHigherWeight:   1,
            toMustBeEmpty:      -1,
            toCardNeedsRankDummy: 0,
            toSpaceNeedsRank:   0,
            anyCardInGroup:     0,
            awardShowNewCard:   0,
            awardSpaces:        0,
            clickOnEmptyDeck:   0,
            customRule:         0,
            customRuleWeight:   0,
            extraWeight:        0
        );

        TutPlayPartType TPPT_SAME_SUIT_RANK_HIGHER = new TutPlayPartType
        (
            oneOnly:            0,
            oneOnlyWeight:      0,
            sameSuit:           2,
            sameSuitWeight:     1,
            sameColour:         0,
            sameColourWeight:   0,
            sameRank:           0,
            sameRankWeight:     0,
            rankHigher:         1,
            ranksAreWrapped:    0,
            rankHigherWeight:   1,
            toMustBeEmpty:      -1,
            toCardNeedsRankDummy: 0,
            toSpaceNeedsRank:   0,
            anyCardInGroup:     0,
            awardShowNewCard:   0,
            awardSpaces:        0,
            clickOnEmptyDeck:   0,
            customRule:         0,
            customRuleWeight:   0,
            extraWeight:        0
        );

        /// <summary>
        /// RankHigher 3 accepts a one-rank step either way, as the field comment on RankHigher
        /// notes.
        /// </summary>
        TutPlayPartType TPPT_SAME_SUIT_RANK_HIGHER_OR_LOWER = new TutPlayPartType
        (
            oneOnly:            0,
            oneOnlyWeight:      0,
            sameSuit:           2,
            sameSuitWeight:     1,
            sameColour:         0,
            sameColourWeight:   0,
            sameRank:           0,
            sameRankWeight:     0,
            rankHigher:         3,
            ranksAreWrapped:    0,
            rankHigherWeight:   1,
            toMustBeEmpty:      -1,
            toCardNeedsRankDummy: 0,
            toSpaceNeedsRank:   0,
            anyCardInGroup:     0,
            awardShowNewCard:   0,
            awardSpaces:        0,
            clickOnEmptyDeck:   0,
            customRule:         0,
            customRuleWeight:   0,
            extraWeight:        0
        );

        /// <summary>
        /// FND presets use ToMustBeEmpty -2: an empty target is allowed only when the moving card
        /// has the rank CalcMoveWeight worked out for that space. OneOnly 2 limits the source to
        /// its top card.
        /// </summary>
        TutPlayPartType TPPT_SAME_SUIT_RANK_LOWER_ONE_ONLY_FND = new TutPlayPartType
        (
            oneOnly:            2,
            oneOnlyWeight:      1,
            sameSuit:           2,
            sameSuitWeight:     1,
            sameColour:         0,
            sameColourWeight:   0,
            sameRank:           0,
            sameRankWeight:     0,
            rankHigher:         -1,
            ranksAreWrapped:    0,
            rankHigherWeight:   1,
            toMustBeEmpty:      -2,
            toCardNeedsRankDummy: 0,
            toSpaceNeedsRank:   0,
            anyCardInGroup:     0,
            awardShowNewCard:   0,
            awardSpaces:        0,
            clickOnEmptyDeck:   0,
            customRule:         0,
            customRuleWeight:   0,
            extraWeight:        0
        );

        /// <summary>
        /// Same as the FND preset above, except ToMustBeEmpty -1 never allows an empty target.
        /// </summary>
        TutPlayPartType TPPT_SAME_SUIT_RANK_LOWER_ONE_ONLY = new TutPlayPartType
        (
            oneOnly:            2,
            oneOnlyWeight:      1,
            sameSuit:           2,
            sameSuitWeight:     1,
            sameColour:         0,
            sameColourWeight:   0,
            sameRank:           0,
            sameRankWeight:     0,
            rankHigher:         -1,
            ranksAreWrapped:    0,
            rankHigherWeight:   1,
            toMustBeEmpty:      -1,
            toCardNeedsRankDummy: 0,
            toSpaceNeedsRank:   0,
            anyCardInGroup:     0,
            awardShowNewCard:   0,
            awardSpaces:        0,
            clickOnEmptyDeck:   0,
            customRule:         0,
            customRuleWeight:   0,
            extraWeight:        0
        );

        TutPlayPartType TPPT_SAME_SUIT_RANK_HIGHER_ONE_ONLY_FND = new TutPlayPartType
        (
            oneOnly:            2,
            oneOnlyWeight:      1,
            sameSuit:           2,
            sameSuitWeight:     1,
            sameColour:         0,
            sameColourWeight:   0,
            sameRank:           0,
            sameRankWeight:     0,
            rankHigher:         1,
            ranksAreWrapped:    0,
            rankHigherWeight:   1,
            toMustBeEmpty:      -2,
            toCardNeedsRankDummy: 0,
            toSpaceNeedsRank:   0,
            anyCardInGroup:     0,
            awardShowNewCard:   0,
            awardSpaces:        0,
            clickOnEmptyDeck:   0,
            customRule:         0,
            customRuleWeight:   0,
            extraWeight:        0
        );

        TutPlayPartType TPPT_SAME_SUIT_RANK_HIGHER_ONE_ONLY = new TutPlayPartType
        (
            oneOnly:            2,
            oneOnlyWeight:      1,
            sameSuit:           2,
            sameSuitWeight:     1,
            sameColour:         0,
            sameColourWeight:   0,
            sameRank:           0,
            sameRankWeight:     0,
            rankHigher:         1,
            ranksAreWrapped:    0,
            rankHigherWeight:   1,
            toMustBeEmpty:      -1,
            toCardNeedsRankDummy: 0,
            toSpaceNeedsRank:   0,
            anyCardInGroup:     0,
            awardShowNewCard:   0,
            awardSpaces:        0,
            clickOnEmptyDeck:   0,
            customRule:         0,
            customRuleWeight:   0,
            extraWeight:        0
        );

        TutPlayPartType TPPT_ANY_SUIT_RANK_HIGHER = new TutPlayPartType
        (
            oneOnly:            0,
            oneOnlyWeight:      0,
            sameSuit:           0,
            sameSuitWeight:     0,
            sameColour:         0,
            sameColourWeight:   0,
            sameRank:           0,
            sameRankWeight:     0,
            rankHigher:         1,
            ranksAreWrapped:    0,
            rankHigherWeight:   1,
            toMustBeEmpty:      -1,
            toCardNeedsRankDummy: 0,
            toSpaceNeedsRank:   0,
            anyCardInGroup:     0,
            awardShowNewCard:   0,
            awardSpaces:        0,
            clickOnEmptyDeck:   0,
            customRule:         0,
            customRuleWeight:   0,
            extraWeight:        0
        );

        /// <summary>
        /// Any suit may be used, but a matching suit earns SameSuitWeight 4 times 20. For example,
        /// a one-rank-up move scores 160 from rank alone and 240 with the same suit, so the pruning
        /// in AddArrows keeps only the same-suit moves when both exist.
        /// </summary>
        TutPlayPartType TPPT_ANY_SUIT_RANK_HIGHER_PREFER_SAME_SUIT = new TutPlayPartType
        (
            oneOnly:            0,
            oneOnlyWeight:      0,
            sameSuit:           1,
            sameSuitWeight:     4,
            sameColour:         0,
            sameColourWeight:   0,
            sameRank:           0,
            sameRankWeight:     0,
            rankHigher:         1,
            ranksAreWrapped:    0,
            rankHigherWeight:   8,
            toMustBeEmpty:      -1,
            toCardNeedsRankDummy: 0,
            toSpaceNeedsRank:   0,
            anyCardInGroup:     0,
            awardShowNewCard:   0,
            awardSpaces:        0,
            clickOnEmptyDeck:   0,
            customRule:         0,
            customRuleWeight:   0,
            extraWeight:        0
        );

        TutPlayPartType TPPT_ANY_SUIT_RANK_LOWER = new TutPlayPartType
        (
            oneOnly:            0,
            oneOnlyWeight:      0,
            sameSuit:           0,
            sameSuitWeight:     0,
            sameColour:         0,
            sameColourWeight:   0,
            sameRank:           0,
            sameRankWeight:     0,
            rankHigher:         -1,
            ranksAreWrapped:    0,
            rankHigherWeight:   1,
            toMustBeEmpty:      -1,
            toCardNeedsRankDummy: 0,
            toSpaceNeedsRank:   0,
            anyCardInGroup:     0,
            awardShowNewCard:   0,
            awardSpaces:        0,
            clickOnEmptyDeck:   0,
            customRule:         0,
            customRuleWeight:   0,
            extraWeight:        0
        );

        /// <summary>
        /// Wrapped ranks let a King and an Ace count as neighbours in CalcMoveWeight; OneOnly 2
        /// limits the source to the top card.
        /// </summary>
        TutPlayPartType TPPT_ANY_SUIT_RANK_IN_SEQUENCE_WRAPPED = new TutPlayPartType
        (
            oneOnly:            2,
            oneOnlyWeight:      1,
            sameSuit:           0,
            sameSuitWeight:     0,
            sameColour:         0,
            sameColourWeight:   0,
            sameRank:           0,
            sameRankWeight:     0,
            rankHigher:         3,
            ranksAreWrapped:    1,
            rankHigherWeight:   1,
            toMustBeEmpty:      -1,
            toCardNeedsRankDummy: 0,
            toSpaceNeedsRank:   0,
            anyCardInGroup:     0,
            awardShowNewCard:   0,
            awardSpaces:        0,
            clickOnEmptyDeck:   0,
            customRule:         0,
            customRuleWeight:   0,
            extraWeight:        0
        );

        TutPlayPartType TPPT_SAME_COLOUR_RANK_HIGHER = new TutPlayPartType
        (
            oneOnly:            0,
            oneOnlyWeight:      0,
            sameSuit:           0,
            sameSuitWeight:     0,
            sameColour:         2,
            sameColourWeight:   1,
            sameRank:           0,
            sameRankWeight:     0,
            rankHigher:         1,
            ranksAreWrapped:    0,
            rankHigherWeight:   1,
            toMustBeEmpty:      -1,
            toCardNeedsRankDummy: 0,
            toSpaceNeedsRank:   0,
            anyCardInGroup:     0,
            awardShowNewCard:   0,
            awardSpaces:        0,
            clickOnEmptyDeck:   0,
            customRule:         0,
            customRuleWeight:   0,
            extraWeight:        0
        );

        /// <summary>
        /// SameColour -2 requires different colours; for example, a black card onto a red card one
        /// rank up scores 20 for colour plus 20 for rank, before priority.
        /// </summary>
        TutPlayPartType TPPT_DIFF_COLOUR_RANK_HIGHER = new TutPlayPartType
        (
            oneOnly:            0,
            oneOnlyWeight:      0,
            sameSuit:           0,
            sameSuitWeight:     0,
            sameColour:         -2,
            sameColourWeight:   1,
            sameRank:           0,
            sameRankWeight:     0,
            rankHigher:         1,
            ranksAreWrapped:    0,
            rankHigherWeight:   1,
            toMustBeEmpty:      -1,
            toCardNeedsRankDummy: 0,
            toSpaceNeedsRank:   0,
            anyCardInGroup:     0,
            awardShowNewCard:   0,
            awardSpaces:        0,
            clickOnEmptyDeck:   0,
            customRule:         0,
            customRuleWeight:   0,
            extraWeight:        0
        );

        TutPlayPartType TPPT_DIFF_COLOUR_RANK_LOWER = new TutPlayPartType
        (
            oneOnly:            0,
            oneOnlyWeight:      0,
            sameSuit:           0,
            sameSuitWeight:     0,
            sameColour:         -2,
            sameColourWeight:   1,
            sameRank:           0,
            sameRankWeight:     0,
            rankHigher:         -1,
            ranksAreWrapped:    0,
            rankHigherWeight:   1,
            toMustBeEmpty:      -1,
            toCardNeedsRankDummy: 0,
            toSpaceNeedsRank:   0,
            anyCardInGroup:     0,
            awardShowNewCard:   0,
            awardSpaces:        0,
            clickOnEmptyDeck:   0,
            customRule:         0,
            customRuleWeight:   0,
            extraWeight:        0
        );

        /// <summary>
        /// ClickOnEmptyDeck 1 keeps parts with this preset out of AddArrows' first loop and lets
        /// the second loop aim an arrow at an empty deck. ExtraWeight 1 keeps the weight positive
        /// even at priority 0.
        /// </summary>
        TutPlayPartType TPPT_CLICK_ON_EMPTY_DECK = new TutPlayPartType
        (
            oneOnly:            0,
            oneOnlyWeight:      0,
            sameSuit:           0,
            sameSuitWeight:     0,
            sameColour:         0,
            sameColourWeight:   0,
            sameRank:           0,
            sameRankWeight:     0,
            rankHigher:         0,
            ranksAreWrapped:    0,
            rankHigherWeight:   0,
            toMustBeEmpty:      0,
            toCardNeedsRankDummy: 0,
            toSpaceNeedsRank:   0,
            anyCardInGroup:     0,
            awardShowNewCard:   0,
            awardSpaces:        0,
            clickOnEmptyDeck:   1,
            customRule:         0,
            customRuleWeight:   0,
            extraWeight:        1
        );

        /// <summary>
        /// ToSpaceNeedsRank 13 rejects any card whose rank value is not 13 when the target is
        /// empty, and ToMustBeEmpty 1 rejects targets that hold a card.
        /// </summary>
        TutPlayPartType TPPT_KING_TO_SPACE = new TutPlayPartType
        (
            oneOnly:            0,
            oneOnlyWeight:      0,
            sameSuit:           0,
            sameSuitWeight:     0,
            sameColour:         0,
            sameColourWeight:   0,
            sameRank:           0,
            sameRankWeight:     0,
            rankHigher:         0,
            ranksAreWrapped:    0,
            rankHigherWeight:   0,
            toMustBeEmpty:      1,
            toCardNeedsRankDummy: 0,
            toSpaceNeedsRank:   13,
            anyCardInGroup:     0,
            awardShowNewCard:   0,
            awardSpaces:        0,
            clickOnEmptyDeck:   0,
            customRule:         0,
            customRuleWeight:   0,
            extraWeight:        1
        );

        TutPlayPartType TPPT_ANY_CARD_TO_SPACE = new TutPlayPartType
        (
            oneOnly:            0,
            oneOnlyWeight:      0,
            sameSuit:           0,
            sameSuitWeight:     0,
            sameColour:         0,
            sameColourWeight:   0,
            sameRank:           0,
            sameRankWeight:     0,
            rankHigher:         0,
            ranksAreWrapped:    0,
            rankHigherWeight:   0,
            toMustBeEmpty:      1,
            toCardNeedsRankDummy: 0,
            toSpaceNeedsRank:   0,
            anyCardInGroup:     0,
            awardShowNewCard:   0,
            awardSpaces:        0,
            clickOnEmptyDeck:   0,
            customRule:         0,
            customRuleWeight:   0,
            extraWeight:        1
        );

        /// <summary>
        /// Like the any-card-to-space preset, but OneOnly 2 allows only the top card of the source.
        /// </summary>
        TutPlayPartType TPPT_ONE_CARD_TO_SPACE = new TutPlayPartType
        (
            oneOnly:            2,
            oneOnlyWeight:      1,
            sameSuit:           0,
            sameSuitWeight:     0,
            sameColour:         0,
            sameColourWeight:   0,
            sameRank:           0,
            sameRankWeight:     0,
            rankHigher:         0,
            ranksAreWrapped:    0,
            rankHigherWeight:   0,
            toMustBeEmpty:      1,
            toCardNeedsRankDummy: 0,
            toSpaceNeedsRank:   0,
            anyCardInGroup:     0,
            awardShowNewCard:   0,
            awardSpaces:        0,
            clickOnEmptyDeck:   0,
            customRule:         0,
            customRuleWeight:   0,
            extraWeight:        1
        );

        /// <summary>
        /// The three custom presets defer the real check to the per-game branches at the end of
        /// CalcMoveWeight, which read CustomRule 1, 2 or 3, and add CustomRuleWeight when the
        /// branch accepts.
        /// </summary>
        TutPlayPartType TPPT_CUSTOM_RULE_1 = new TutPlayPartType
        (
            oneOnly:            0,
            oneOnlyWeight:      0,
            sameSuit:           0,
            sameSuitWeight:     0,
            sameColour:         0,
            sameColourWeight:   0,
            sameRank:           0,
            sameRankWeight:     0,
            rankHigher:         0,
            ranksAreWrapped:    0,
            rankHigherWeight:   0,
            toMustBeEmpty:      0,
            toCardNeedsRankDummy: 0,
            toSpaceNeedsRank:   0,
            anyCardInGroup:     0,
            awardShowNewCard:   0,
            awardSpaces:        0,
            clickOnEmptyDeck:   0,
            customRule:         1,
            customRuleWeight:   1.0f,
            extraWeight:        0
        );

        TutPlayPartType TPPT_CUSTOM_RULE_2 = new TutPlayPartType
        (
            oneOnly:            0,
            oneOnlyWeight:      0,
            sameSuit:           0,
            sameSuitWeight:     0,
            sameColour:         0,
            sameColourWeight:   0,
            sameRank:           0,
            sameRankWeight:     0,
            rankHigher:         0,
            ranksAreWrapped:    0,
            rankHigherWeight:   0,
            toMustBeEmpty:      0,
            toCardNeedsRankDummy: 0,
            toSpaceNeedsRank:   0,
            anyCardInGroup:     0,
            awardShowNewCard:   0,
            awardSpaces:        0,
            clickOnEmptyDeck:   0,
            customRule:         2,
            customRuleWeight:   1.0f,
            extraWeight:        0
        );

        TutPlayPartType TPPT_CUSTOM_RULE_3 = new TutPlayPartType
        (
            oneOnly:            0,
            oneOnlyWeight:      0,
            sameSuit:           0,
            sameSuitWeight:     0,
            sameColour:         0,
            sameColourWeight:   0,
            sameRank:           0,
            sameRankWeight:     0,
            rankHigher:         0,
            ranksAreWrapped:    0,
            rankHigherWeight:   0,
            toMustBeEmpty:      0,
            toCardNeedsRankDummy: 0,
            toSpaceNeedsRank:   0,
            anyCardInGroup:     0,
            awardShowNewCard:   0,
            awardSpaces:        0,
            clickOnEmptyDeck:   0,
            customRule:         3,
            customRuleWeight:   1.0f,
            extraWeight:        0
        );

        /// <summary>
        /// Needs a game with a GenClass already set up; the asserts log when either is missing, and
        /// the current Gen state is cached here.
        /// </summary>
        public TutPlay(SolGame game)
        {
            _game = game;

            Engine.Log.Assert(_game != null, "No game.");

            _gen = game.GetGen();

            Engine.Log.Assert(_gen != null, "No gen.");

            _genCurrent = _gen.GenCurrent;

            // Creates empty part sets for every game slot before any Setup call can add to them.
            InitGamePlaysArray();
        }

        /// <summary>
        /// Allocates 125 empty TutPlaySet entries; SetPlayPart and IsOn index this array by
        /// _gen.CurrentGame, bounded by GG_NUM_GAMES.
        /// </summary>
        private void InitGamePlaysArray()
        {
            _gamePlays = new TutPlaySet[125];

            for (int a = 0;
                a < 125;
                a++)
            {
                _gamePlays[a] = new TutPlaySet();
            }
        }

        /// <summary>
        /// Answers yes for games whose code has a .tut file, and for the same game families that
        /// Setup handles with its own branches. A negative CurrentGame means no game is set up.
        /// </summary>
        public bool DoesCurrentGameHaveTutorial()
        {
            if (_gen.CurrentGame < 0)
            {
                return false;
            }
            else if (GetTutPlayFileGameCodeIfAny(_gen.GetCurrentGameCodeAsCode()) != null)
            {
                return true;
            }
            else if (_gen.IsGameAustralianPatience())
            {
                return true;
            }
            else if (_gen.CurrentGame == _gen.GG_BLACK_HOLE)
            {
                return true;
            }
            else if (_gen.IsGameACrazyQuiltGame())
            {
                return true;
            }
            else if (_gen.CurrentGame == _gen.GG_CRUEL)
            {
                return true;
            }
            else if (_gen.CurrentGame == _gen.GG_FOURTEEN_OUT)
            {
                return true;
            }
            else if (_gen.CurrentGame == _gen.GG_GAPS)
            {
                return true;
            }
            else if (_gen.CurrentGame == _gen.GG_GOLF)
            {
                return true;
            }
            else if (_gen.IsGameKlondikeOrLasVegas(true))
            {
                return true;
            }
            else if (_gen.CurrentGameIsPyramidAOrB() ||
                     _gen.CurrentGame == _gen.GG_TUTS_TOMB)
            {
                return true;
            }
            else if (_gen.IsCurrentGameAScorpionTypeGame(true))
            {
                return true;
            }
            else if (_gen.IsGameATournamentTypeGame())
            {
                return true;
            }
            else if (_gen.CurrentGame == _gen.GG_TRI_PEAKS)
            {
                return true;
            }
            else if (_gen.CurrentGame == _gen.GG_TWENTY)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps a game code to the code whose .tut file it uses; several codes share one file, for
        /// example SPIR reads the ACCO file. Returns null when the game has no file, and Setup then
        /// falls back to its written-out branches.
        /// </summary>
        private GenClass.GameCode? GetTutPlayFileGameCodeIfAny(GenClass.GameCode gameCode)
        {
            if (gameCode == GenClass.GameCode.ACCO)
            {
                return GenClass.GameCode.ACCO;
            }
            else if (gameCode == GenClass.GameCode.SPIR)
            {
                return GenClass.GameCode.ACCO;
            }
            else if (gameCode == GenClass.GameCode.AGBE)
            {
                return GenClass.GameCode.AGBE;
            }
            else if (gameCode == GenClass.GameCode.AGSO)
            {
                return GenClass.GameCode.AGBE;
            }
            else if (gameCode == GenClass.GameCode.ALTE)
            {
                return GenClass.GameCode.ALTE;
            }
            else if (gameCode == GenClass.GameCode.BRKW)
            {
                return GenClass.GameCode.ALTE;
            }
            else if (gameCode == GenClass.GameCode.INCH)
            {
                return GenClass.GameCode.ALTE;
            }
            else if (gameCode == GenClass.GameCode.UNLI)
            {
                return GenClass.GameCode.ALTE;
            }
            else if (gameCode == GenClass.GameCode.BADO)
            {
                return GenClass.GameCode.BADO;
            }
            else if (gameCode == GenClass.GameCode.CAIS)
            {
                return GenClass.GameCode.BADO;
            }
            else if (gameCode == GenClass.GameCode.FOTH)
            {
                return GenClass.GameCode.FOTH;
            }
            else if (gameCode == GenClass.GameCode.FOTE)
            {
                return GenClass.GameCode.FOTH;
            }
            else if (gameCode == GenClass.GameCode.GIZA)
            {
                return GenClass.GameCode.GIZA;
            }
            else if (gameCode == GenClass.GameCode.LBLU)
            {
                return GenClass.GameCode.LBLU;
            }
            else if (gameCode == GenClass.GameCode.MART)
            {
                return GenClass.GameCode.MART;
            }
            else if (gameCode == GenClass.GameCode.MOCA)
            {
                return GenClass.GameCode.MOCA;
            }
            else if (gameCode == GenClass.GameCode.NUTE)
            {
                return GenClass.GameCode.NUTE;
            }
            return null;
        }

        /// <summary>
        /// Nothing is loaded here, so this always reports success.
        /// </summary>
        public bool CreateGraphics()
        {
            return true;
        }

        public void DestroyGraphics()
        {
        }

        /// <summary>
        /// Rebuilds the parts for the current game, then finds the first set of arrows if tutorials
        /// are on and the game has parts.
        /// </summary>
        public void NewGame()
        {
            Setup();

            if (!IsOn())
            {
                return;
            }

            CalcAvailMoves();
        }

        /// <summary>
        /// Fills the current game's play parts. Calls that come later in a branch do not override
        /// earlier ones; the order only fixes the list order, while the priority argument feeds the
        /// weight (priority times 100 in CalcMoveWeight), so higher numbers win the pruning in
        /// AddArrows.
        /// </summary>
        public void Setup()
        {
            // Exit clears the moves and rebuilds all part sets, so calling Setup twice does not
            // double the parts.
            Exit();

            // Local copies of the preset structs. Branches change a field on a copy, pass it to
            // SetPlayPart (which stores its own copy) and then set the field back, so the tweak
            // only affects the part just added.
            TutPlayPartType
                anyPlay             = TPPT_ANY_PLAY,
                customRule1         = TPPT_CUSTOM_RULE_1,
                customRule2         = TPPT_CUSTOM_RULE_2,
                customRule3         = TPPT_CUSTOM_RULE_3,
                clickOnEmpty        = TPPT_CLICK_ON_EMPTY_DECK,
                sameSuitRankHigher  = TPPT_SAME_SUIT_RANK_HIGHER,
                sameSuitRankHigherOrLower = TPPT_SAME_SUIT_RANK_HIGHER_OR_LOWER,
                sameSuitRankLower1rOnlyFND =
                    TPPT_SAME_SUIT_RANK_LOWER_ONE_ONLY_FND,
                sameSuitRankLower1rOnly = TPPT_SAME_SUIT_RANK_LOWER_ONE_ONLY,
                sameSuitRankHigher1rOnlyFND =
                    TPPT_SAME_SUIT_RANK_HIGHER_ONE_ONLY_FND,
                sameSuitRankHigher1rOnly = TPPT_SAME_SUIT_RANK_HIGHER_ONE_ONLY,
                anySuitRankWrapped = TPPT_ANY_SUIT_RANK_IN_SEQUENCE_WRAPPED,
                diffColourRankHigher = TPPT_DIFF_COLOUR_RANK_HIGHER,
                kingToSpace        = TPPT_KING_TO_SPACE,
                anyCardToSpace     = TPPT_ANY_CARD_TO_SPACE,
                oneCardToSpace     = TPPT_ONE_CARD_TO_SPACE;

            // Reset first; each branch that wants all arrows at once sets it back to true, and the
            // file loader sets it from the file.
            _showArrowsTogether = false;

            if (_gen.CurrentGame < 0)
            {
                Engine.Log.Error("Game not setup");
                return;
            }

            // A game with a .tut file takes its parts and arrow mode from the file and skips all
            // branches below.
            if (GetTutPlayFileGameCodeIfAny(_gen.GetCurrentGameCodeAsCode()) != null)
            {
                LoadPlayPartsFromFile(
                    GetTutPlayFileGameCodeIfAny(_gen.GetCurrentGameCodeAsCode()).Value);
                return;
            }

            // Black Hole has one part with a wrapped-rank rule, so a King and an Ace count as one
            // rank apart.
            if (_gen.CurrentGame == _gen.GG_BLACK_HOLE)
            {
                SetPlayPart("Tutorials_MatchCardsOneRankHigherLower",
                    null, null, GenClass.GenPlace.Fan, GenClass.GenPlace.Foundation, 3,
                    anySuitRankWrapped);

                _showArrowsTogether = true;
            }
            else if (_gen.IsGameACrazyQuiltGame())
            {
                // Foundation moves get priorities 13 to 16, well above the fan-to-waste builds at
                // 5, so while any foundation move exists AddArrows prunes every other arrow.
                SetPlayPart("Tutorials_FirstFourFoundationsUpInSuit",
                    null, null, GenClass.GenPlace.Fan, GenClass.GenPlace.Foundation, 16,
                    sameSuitRankLower1rOnlyFND);

                SetPlayPart("Tutorials_LastFourFoundationsDownInSuit",
                    null, null, GenClass.GenPlace.Fan, GenClass.GenPlace.Foundation, 15,
                    sameSuitRankHigher1rOnlyFND);

                SetPlayPart("Tutorials_FirstFourFoundationsUpInSuit",
                    null, null, GenClass.GenPlace.Waste, GenClass.GenPlace.Foundation, 14,
                    sameSuitRankLower1rOnlyFND);

                SetPlayPart("Tutorials_LastFourFoundationsDownInSuit",
                    null, null, GenClass.GenPlace.Waste, GenClass.GenPlace.Foundation, 13,
                    sameSuitRankHigher1rOnlyFND);

                // Two parts share one text: one accepts a step up and the other a step down, both
                // in suit and from the top card only.
                SetPlayPart("Rule_BuildUpOrDownInSuit",
                    null, null, GenClass.GenPlace.Fan, GenClass.GenPlace.Waste, 5,
                    sameSuitRankHigher1rOnly);

                SetPlayPart("Rule_BuildUpOrDownInSuit",
                    null, null, GenClass.GenPlace.Fan, GenClass.GenPlace.Waste, 5,
                    sameSuitRankLower1rOnly);

                // Deck clicks come last with priority 1 and 0, so they only survive pruning when
                // nothing better is found.
                SetPlayPart("Tutorials_AdvanceDeck",
                    null, null, GenClass.GenPlace.Deck, null, 1,
                    anyPlay);

                SetPlayPart("Tutorials_TurnOverDeck",
                    null, null, GenClass.GenPlace.Deck, null, 0,
                    clickOnEmpty);

                _showArrowsTogether = true;
            }
            else if (_gen.CurrentGame == _gen.GG_GAPS)
            {
                // Gaps uses three custom rules, checked in CalcMoveWeight with
                // GapsCanMoveCardToTableau and the row-building tests.
                SetPlayPart("Tutorials_GapsCardMoveA",
                    null, null, GenClass.GenPlace.Tableau, GenClass.GenPlace.Tableau, 2,
                    customRule1);

                // Phones get the B hint split into two lines plus the click text; other platforms
                // get one B line plus the click text.
                if (Engine.Platform.IsPhone())
                {
                    SetPlayPart("Tutorials_GapsCardMoveB1",
                        "Tutorials_GapsCardMoveB2",
                        "Tutorials_ClickToMoveCard",
                        GenClass.GenPlace.Tableau, GenClass.GenPlace.Tableau, 1,
                        customRule2);
                }
                else
                {
                    SetPlayPart("Tutorials_GapsCardMoveB",
                        "Tutorials_ClickToMoveCard",
                        null,
                        GenClass.GenPlace.Tableau, GenClass.GenPlace.Tableau, 1,
                        customRule2);
                }

                SetPlayPart("Tutorials_GapsCardMoveC",
                    null, null, GenClass.GenPlace.Tableau, GenClass.GenPlace.Tableau, 3,
                    customRule3);

                SetPlayPart("Tutorials_GapsRedeal",
                    null, null, GenClass.GenPlace.Deck, null, 0,
                    clickOnEmpty);

                _showArrowsTogether = true;
            }
            else if (_gen.CurrentGameIsPyramidAOrB() ||
                     _gen.CurrentGame == _gen.GG_TUTS_TOMB)
            {
                // Pyramid-type games: custom rule 1 pairs cards whose rank values sum to 13, and
                // custom rule 2 points at a lone King to remove.
                SetPlayPart("Tutorials_CombineRanks13",
                    null, null, GenClass.GenPlace.Reserve, GenClass.GenPlace.Reserve, 5,
                    customRule1);

                SetPlayPart("Tutorials_ClickToRemoveKing",
                    null, null, GenClass.GenPlace.Reserve, null, 4,
                    customRule2);

                // Only Pyramid A gets parts that start from the deck.
                if (_gen.CurrentGame == _gen.GG_PYRAMID_A)
                {
                    SetPlayPart("Tutorials_CombineRanks13",
                        null, null, GenClass.GenPlace.Deck, GenClass.GenPlace.Reserve, 3,
                        customRule1);
                }

                SetPlayPart("Tutorials_CombineRanks13",
                    null, null, GenClass.GenPlace.Waste, GenClass.GenPlace.Reserve, 3,
                    customRule1);

                if (_gen.CurrentGame == _gen.GG_PYRAMID_A)
                {
                    SetPlayPart("Tutorials_ClickToRemoveKing",
                        null, null, GenClass.GenPlace.Deck, null, 2,
                        customRule2);
                }

                SetPlayPart("Tutorials_ClickToRemoveKing",
                    null, null, GenClass.GenPlace.Waste, null, 2,
                    customRule2);

                SetPlayPart("Tutorials_AdvanceDeck",
                    null, null, GenClass.GenPlace.Deck, null, 1,
                    anyPlay);

                SetPlayPart("Tutorials_TurnOverDeck",
                    null, null, GenClass.GenPlace.Deck, null, 0,
                    clickOnEmpty);

                _showArrowsTogether = true;
            }
            else if (_gen.IsCurrentGameAScorpionTypeGame(true))
            {
                // The narrower Scorpion test picks the same-suit rule; the rest of the family gets
                // the different-colour rule. AnyCardInGroup is set just for this part so that
                // cards below the top also become candidates in AddArrows.
                if (_gen.IsCurrentGameAScorpionTypeGame(false))
                {
                    sameSuitRankHigher.AnyCardInGroup = 1;

                    SetPlayPart("Tutorials_MoveToSameSuitUpHigher",
                        null, null, GenClass.GenPlace.Tableau, GenClass.GenPlace.Tableau,
                        5, sameSuitRankHigher);

                    sameSuitRankHigher.AnyCardInGroup = 0;
                }
                else
                {
                    diffColourRankHigher.AnyCardInGroup = 1;

                    SetPlayPart("Tutorials_MoveToDiffColourHigher",
                        null, null, GenClass.GenPlace.Tableau, GenClass.GenPlace.Tableau,
                        5, diffColourRankHigher);

                    diffColourRankHigher.AnyCardInGroup = 0;
                }

                // These easier variants let any card or group fill a space, so a temporary copy of
                // anyPlay is made to require an empty target.
                if (_gen.CurrentGame == _gen.GG_WASP ||
                    _gen.CurrentGame == _gen.GG_SCORPION_EASIER ||
                    _gen.CurrentGame == _gen.GG_SCORPION_II_EASIER ||
                    _gen.CurrentGame == _gen.GG_CHINESE_SOLITAIRE_EASIER
                    || _gen.CurrentGame == _gen.GG_DOUBLE_SCORPION_EASIER)
                {
                    anyPlay.ToMustBeEmpty = 1;
                    anyPlay.AnyCardInGroup = 1;

                    SetPlayPart("Rule_SpacesFilledWithAnyCardOrGroup",
                        null, null, GenClass.GenPlace.Tableau, GenClass.GenPlace.Tableau, 4,
                        anyPlay);

                    anyPlay.ToMustBeEmpty = 0;
                    anyPlay.AnyCardInGroup = 0;
                }
                else
                {
                    SetPlayPart("Tutorials_MoveKingsToSpaces",
                        null, null, GenClass.GenPlace.Tableau, GenClass.GenPlace.Tableau, 4,
                        kingToSpace);
                }

                // The narrower Scorpion type deals from the deck; the others play from the waste
                // and can turn the deck over.
                if (_gen.IsCurrentGameAScorpionTypeGame(false))
                {
                    SetPlayPart("Tutorials_ClickDealCardsToTableau",
                        null, null, GenClass.GenPlace.Deck, null, 3,
                        anyPlay);
                }
                else
                {
                    SetPlayPart("Tutorials_MoveToDiffColourHigher",
                        null, null, GenClass.GenPlace.Waste, GenClass.GenPlace.Tableau, 3,
                        diffColourRankHigher);

                    if (_gen.CurrentGame == _gen.GG_CHINESE_SOLITAIRE_EASIER)
                    {
                        SetPlayPart("Rule_SpacesFilledWithAnyCardOrGroup",
                            null, null, GenClass.GenPlace.Waste, GenClass.GenPlace.Tableau, 2,
                            anyCardToSpace);
                    }
                    else
                    {
                        SetPlayPart("Tutorials_MoveKingsToSpaces",
                            null, null, GenClass.GenPlace.Waste, GenClass.GenPlace.Tableau, 2,
                            kingToSpace);
                    }

                    SetPlayPart("Tutorials_TurnOverDeck",
                        null, null, GenClass.GenPlace.Deck, null, 2,
                        clickOnEmpty);
                }

                _showArrowsTogether = true;
            }
            else if (_gen.CurrentGame == _gen.GG_TWENTY)
            {
                // Twenty's foundation parts carry a second hint line about spaces refilled from
                // the stock.
                SetPlayPart("Tutorials_FirstFourFoundationsUpInSuit",
                    "Tutorials_SpacesFilledAutoFromStock",
                    null, GenClass.GenPlace.Reserve, GenClass.GenPlace.Foundation, 4,
                    sameSuitRankLower1rOnlyFND);

                SetPlayPart("Tutorials_LastFourFoundationsDownInSuit",
                    "Tutorials_SpacesFilledAutoFromStock",
                    null, GenClass.GenPlace.Reserve, GenClass.GenPlace.Foundation, 3,
                    sameSuitRankHigher1rOnlyFND);

                // ToMustBeEmpty is switched on only for the reserve-to-reserve part, then reset so
                // the deck part keeps the plain preset.
                anyPlay.ToMustBeEmpty = 1;

                SetPlayPart("Rule_SpacesFilledWithAnyCard",
                    null, null, GenClass.GenPlace.Reserve, GenClass.GenPlace.Reserve, 2,
                    anyPlay);

                anyPlay.ToMustBeEmpty = 0;

                SetPlayPart("Rule_ClickDeal1CardEachTabPile",
                    null, null, GenClass.GenPlace.Deck, null, 1,
                    anyPlay);

                _showArrowsTogether = true;
            }
            else if (_gen.CurrentGame == _gen.GG_TRI_PEAKS)
            {
                // Tri Peaks and Golf share the wrapped one-rank rule, played onto the waste or
                // foundation respectively.
                SetPlayPart("Tutorials_MatchCardsOneRankHigherLower",
                    null, null, GenClass.GenPlace.Reserve, GenClass.GenPlace.Waste, 3,
                    anySuitRankWrapped);

                SetPlayPart("Tutorials_AdvanceDeck",
                    null, null, GenClass.GenPlace.Deck, null, 1,
                    anyPlay);

                _showArrowsTogether = true;
            }
            else if (_gen.CurrentGame == _gen.GG_GOLF)
            {
                SetPlayPart("Tutorials_MatchCardsOneRankHigherLower",
                    null, null, GenClass.GenPlace.Tableau, GenClass.GenPlace.Foundation, 3,
                    anySuitRankWrapped);

                SetPlayPart("Tutorials_AdvanceDeck",
                    null, null, GenClass.GenPlace.Deck, null, 1,
                    anyPlay);

                _showArrowsTogether = true;
            }
            else if (_gen.IsGameKlondikeOrLasVegas(true))
            {
                // Klondike and Las Vegas: tableau builds have the highest priority, then space
                // fills, then foundation moves, then deck clicks.
                SetPlayPart("Tutorials_MoveToDiffColourHigher",
                    null, null, GenClass.GenPlace.Tableau, GenClass.GenPlace.Tableau, 7,
                    diffColourRankHigher);

                SetPlayPart("Tutorials_MoveToDiffColourHigher",
                    null, null, GenClass.GenPlace.Waste, GenClass.GenPlace.Tableau, 6,
                    diffColourRankHigher);

                // The easier Klondike lets any card fill a space; the others only allow Kings.
                if (_gen.CurrentGame == _gen.GG_KLONDIKE_EASIER)
                {
                    SetPlayPart("Rule_SpacesFilledWithAnyCardOrGroup",
                        null, null, GenClass.GenPlace.Tableau, GenClass.GenPlace.Tableau, 5,
                        anyCardToSpace);

                    SetPlayPart("Rule_SpacesFilledWithAnyCardOrGroup",
                        null, null, GenClass.GenPlace.Waste, GenClass.GenPlace.Tableau, 4,
                        anyCardToSpace);
                }
                else
                {
                    SetPlayPart("Tutorials_MoveKingsToSpaces",
                        null, null, GenClass.GenPlace.Waste, GenClass.GenPlace.Tableau, 5,
                        kingToSpace);

                    SetPlayPart("Tutorials_MoveKingsToSpaces",
                        null, null, GenClass.GenPlace.Tableau, GenClass.GenPlace.Tableau, 4,
                        kingToSpace);
                }

                SetPlayPart("Tutorials_FoundationsUpInSuit",
                    null, null, GenClass.GenPlace.Waste, GenClass.GenPlace.Foundation, 3,
                    sameSuitRankLower1rOnlyFND);

                SetPlayPart("Tutorials_FoundationsUpInSuit",
                    null, null, GenClass.GenPlace.Tableau, GenClass.GenPlace.Foundation, 2,
                    sameSuitRankLower1rOnlyFND);

                SetPlayPart("Tutorials_AdvanceDeck",
                    null, null, GenClass.GenPlace.Deck, null, 1,
                    anyPlay);

                // Las Vegas gets no turn-over part.
                if (_gen.CurrentGame != _gen.GG_LAS_VEGAS)
                {
                    SetPlayPart("Tutorials_TurnOverDeck",
                        null, null, GenClass.GenPlace.Deck, null, 0,
                        clickOnEmpty);
                }

                _showArrowsTogether = true;
            }
            else if (_gen.IsGameAustralianPatience())
            {
                // AnyCardInGroup is set only for the tableau-to-tableau build, since only there
                // can a card below the top move.
                sameSuitRankHigher.AnyCardInGroup = 1;

                SetPlayPart("Tutorials_BuildDownSuit",
                    null, null, GenClass.GenPlace.Tableau, GenClass.GenPlace.Tableau, 7,
                    sameSuitRankHigher);

                sameSuitRankHigher.AnyCardInGroup = 0;

                SetPlayPart("Tutorials_BuildDownSuit",
                    null, null, GenClass.GenPlace.Waste, GenClass.GenPlace.Tableau, 6,
                    sameSuitRankHigher);

                // Both King-to-space parts get AnyCardInGroup, then it is cleared for the
                // foundation parts.
                kingToSpace.AnyCardInGroup = 1;

                SetPlayPart("Tutorials_MoveKingsToSpaces",
                    null, null, GenClass.GenPlace.Waste, GenClass.GenPlace.Tableau, 5,
                    kingToSpace);

                SetPlayPart("Tutorials_MoveKingsToSpaces",
                    null, null, GenClass.GenPlace.Tableau, GenClass.GenPlace.Tableau, 4,
                    kingToSpace);

                kingToSpace.AnyCardInGroup = 0;

                SetPlayPart("Tutorials_FoundationsUpInSuit",
                    null, null, GenClass.GenPlace.Waste, GenClass.GenPlace.Foundation, 3,
                    sameSuitRankLower1rOnlyFND);

                SetPlayPart("Tutorials_FoundationsUpInSuit",
                    null, null, GenClass.GenPlace.Tableau, GenClass.GenPlace.Foundation, 2,
                    sameSuitRankLower1rOnlyFND);

                SetPlayPart("Tutorials_AdvanceDeck",
                    null, null, GenClass.GenPlace.Deck, null, 1,
                    anyPlay);

                // Only the easier variant gets a turn-over part.
                if (_gen.CurrentGame == _gen.GG_AUSTRALIAN_PATIENCE_EASIER)
                {
                    SetPlayPart("Tutorials_TurnOverDeck",
                        null, null, GenClass.GenPlace.Deck, null, 0,
                        clickOnEmpty);
                }
            }
            else if (_gen.CurrentGame == _gen.GG_CRUEL)
            {
                // OneOnly 2 limits the build to top cards for Cruel only.
                sameSuitRankHigher.OneOnly = 2;

                SetPlayPart("Tutorials_BuildDownSuit",
                    null, null, GenClass.GenPlace.Tableau, GenClass.GenPlace.Tableau, 4,
                    sameSuitRankHigher);

                sameSuitRankHigher.OneOnly = 0;

                SetPlayPart("Tutorials_FoundationsUpInSuit",
                    null, null, GenClass.GenPlace.Tableau, GenClass.GenPlace.Foundation, 3,
                    sameSuitRankLower1rOnlyFND);

                SetPlayPart("Tutorials_ShuffleAndRedeal",
                    null, null, GenClass.GenPlace.Deck, null, 0,
                    clickOnEmpty);

                _showArrowsTogether = true;
            }
            else if (_gen.CurrentGame == _gen.GG_FOURTEEN_OUT)
            {
                // Fourteen Out pairs top cards whose rank values sum to 14, checked by custom rule
                // 1 in CalcMoveWeight.
                customRule1.OneOnly = 2;

                SetPlayPart("Tutorials_CombineRanks14",
                    null, null, GenClass.GenPlace.Fan, GenClass.GenPlace.Fan, 5,
                    customRule1);

                customRule1.OneOnly = 0;
            }
            else if (_gen.IsGameATournamentTypeGame())
            {
                // Tournament-type games: the reserve and tableau foundation parts get priorities
                // 14 to 20, so foundation moves prune every other arrow while any exist.
                SetPlayPart("Tutorials_FirstFourFoundationsUpInSuit",
                    null, null, GenClass.GenPlace.Reserve, GenClass.GenPlace.Foundation, 20,
                    sameSuitRankLower1rOnlyFND);

                SetPlayPart("Tutorials_LastFourFoundationsDownInSuit",
                    null, null, GenClass.GenPlace.Reserve, GenClass.GenPlace.Foundation, 19,
                    sameSuitRankHigher1rOnlyFND);

                SetPlayPart("Tutorials_FirstFourFoundationsUpInSuit",
                    null, null, GenClass.GenPlace.Tableau, GenClass.GenPlace.Foundation, 15,
                    sameSuitRankLower1rOnlyFND);

                SetPlayPart("Tutorials_LastFourFoundationsDownInSuit",
                    null, null, GenClass.GenPlace.Tableau, GenClass.GenPlace.Foundation, 14,
                    sameSuitRankHigher1rOnlyFND);

                // Only Cicely adds in-suit builds up or down onto the tableau, limited to top
                // cards.
                if (_gen.CurrentGame == _gen.GG_CICELY)
                {
                    sameSuitRankHigherOrLower.OneOnly = 2;

                    SetPlayPart("Tutorials_MoveToSameSuitUpHigherOrLower",
                        null, null, GenClass.GenPlace.Reserve, GenClass.GenPlace.Tableau, 10,
                        sameSuitRankHigherOrLower);

                    SetPlayPart("Tutorials_MoveToSameSuitUpHigherOrLower",
                        null, null, GenClass.GenPlace.Tableau, GenClass.GenPlace.Tableau, 6,
                        sameSuitRankHigherOrLower);

                    sameSuitRankHigherOrLower.OneOnly = 0;
                }

                // The deal part's priority is 1, or 3 for Cicely, which only changes how it ranks
                // against other parts.
                sbyte dealAmount = 1;

                if (_gen.CurrentGame == _gen.GG_CICELY)
                {
                    dealAmount = 3;
                }

                SetPlayPart("Tutorials_ClickDealCardsToTableau",
                    null, null, GenClass.GenPlace.Deck, null, dealAmount,
                    anyPlay);

                // Lowest two-card part: a single card into an empty reserve.
                SetPlayPart("Tutorials_MoveACardToASpace",
                    null, null, GenClass.GenPlace.Tableau, GenClass.GenPlace.Reserve, 2,
                    oneCardToSpace);

                _showArrowsTogether = true;
            }
        }

        /// <summary>
        /// Gives the hint token for one step of the animated player. Only Spider has tokens, for
        /// steps 0, 1, 2, 7 and 8; any other step, or any other game, returns null and may log an
        /// error.
        /// </summary>
        public string GetTextTokenForAnimPlayer(int textNum, bool showError)
        {
            if (_gen.CurrentGame < 0)
            {
                Engine.Log.Error("Game not setup");
                return null;
            }

            if (_gen.CurrentGame == _gen.GG_SPIDER)
            {
                switch (textNum)
                {
                    case 0: return "Tutorials_MoveToSameSuitUpHigherWhenPossible";
                    case 1: return "Tutorials_MoveToUpHigher";
                    case 2: return "Tutorials_ClickDealCardsToTableau";
                    case 7: return "Tutorials_NoMorePlaysAvailable";
                    case 8: return "Tutorials_GameCompleted";
                }
            }
            else
            {
                if (showError)
                {
                    Engine.Log.Error("No tokens for current game");
                }
                return null;
            }

            if (showError)
            {
                Engine.Log.Error("No text " + textNum + " for current game");
            }
            return null;
        }

        /// <summary>
        /// Adds one part to the current game's set. Up to three language tokens become hint texts;
        /// a null token or empty text leaves that slot null. The type is passed by value, so the
        /// stored part keeps its own copy of the rules.
        /// </summary>
        public void SetPlayPart(
            string langToken1,
            string langToken2,
            string langToken3,
            GenClass.GenPlace fromWhere,
            GenClass.GenPlace? toWhere,
            sbyte priority,
            TutPlayPartType type)
        {
            int gameNum = _gen.CurrentGame;

            // An out-of-range game number would index past _gamePlays.
            if (gameNum < 0 ||
                gameNum >= _gen.GG_NUM_GAMES)
            {
                Engine.Log.ErrorInternalError();
                return;
            }

            TutPlaySet set = _gamePlays[gameNum];

            if (set == null ||
                set.Parts == null)
            {
                Engine.Log.ErrorInternalError();
                return;
            }

            // Texts are filled in order; Tick shows slot 0 first and only moves on while the next
            // slot has text.
            TutPlayPart part = new TutPlayPart();

            for (int a = 0; a < 3; a++)
            {
                string token;

                if (a == 0)
                {
                    token = langToken1;
                }
                else if (a == 1)
                {
                    token = langToken2;
                }
                else
                {
                    token = langToken3;
                }

                part.Texts[a] = null;

                string text = null;

                if (token != null)
                {
                    // Looks the token up in the current language; a missing entry leaves the text
                    // null and the slot empty.
                    text = Engine.Languages.LS(token)?.Text;
                }

                if (text != null &&
                    text.HasContent())
                {
                    part.Texts[a] = new Engine.TextContainer(text);

                    //Convert to mobile.

                    if (Engine.Platform.IsMobile())
                    {
                        // On mobile, the first occurrence of the click wording plus a space is
                        // replaced by the tap wording plus a space. For example, with "Click" and
                        // "Tap", "Click to move" becomes "Tap to move"; a text without the click
                        // wording keeps its original form.
                        string oldClickText = Engine.Languages
                            .LS("Misc_ClickAction")?.Text;
                        string newTapText = Engine.Languages
                            .LS("Misc_TapAction")?.Text;

                        if (oldClickText.HasContent() &&
                            newTapText.HasContent())
                        {
                            oldClickText += " ";
                            newTapText += " ";

                            int index = text.IndexOf(oldClickText);

                            if (0 <= index)
                            {
                                string converted =
                                        text.Substring(0, index) +
                                        newTapText +
                                        text.Substring(
                                            index + oldClickText.Length);

                                part.Texts[a].SetText(converted);
                            }
                        }
                    }
                }
            }

            part.FromWhere = fromWhere;
            part.ToWhere = toWhere;
            part.Priority = priority;
            part.Type = type;

            // Parts are kept in the order Setup calls this, which is also the order AddArrows
            // scans them.
            set.Parts.Add(part);
        }

        /// <summary>
        /// True only when the game number is valid, tutorials are switched on and the current game
        /// has at least one part.
        /// </summary>
        public bool IsOn()
        {
            if (_gen.CurrentGame < 0 ||
                _gen.CurrentGame >= _gen.GG_NUM_GAMES)
            {
                Engine.Log.Error(
                    "Invalid game num " + _gen.CurrentGame);
                return false;
            }

            if (_game.GetTutorials().AreOn() == false ||
                _gamePlays[_gen.CurrentGame] == null)
            {
                return false;
            }
            else if (_gamePlays[_gen.CurrentGame].Parts == null ||
                     _gamePlays[_gen.CurrentGame].Parts.Count <= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Recomputes the arrows from scratch for the current position and restarts the fade and
        /// text timers. Does nothing while tutorials are off; leaves _moves empty when no card can
        /// be picked up or a card is being held.
        /// </summary>
        public void CalcAvailMoves()
        {
            if (IsOn() == false)
            {
                return;
            }

            _moves.Clear();

            _curMove = 0;

            _textNum = 0;
            // The text timer starts even if no moves are found below, so the first text change
            // comes three seconds after this call.
            _textChangeTime = _game.GetProgram()._currentTime + TP_TEXT_CHANGE_TIME;

            if (_gen.PickupableCards.Count == 0)
            {
                return;
            }

            // A non-empty selection group means a card is being held; no arrows are worked out
            // while it is held.
            if (_genCurrent.Selection.CardGroup._vars.NumCards != 0)
            {
                return;
            }

            AddArrows();

            // More moves give a shorter cycle. For example, 3 moves give (53 - 3) / 53, about
            // 0.94, so the first arrow switch comes about 0.94 s from now.
            double changeTimeMult = (53 - _moves.Count) / 53.0;

            _moveChangeTime =
                _game.GetProgram()._currentTime + (
                    TP_ARROW_CHANGE_TIME * changeTimeMult);

            // Start fully hidden and fading in.
            _arrowBlend = 0;
            _arrowBlendDir = 1;

            // _curMove was set to 0 above, so this only matters when _moves is empty: Count - 1 is
            // -1, and the next check puts it back to 0.
            if (_curMove >= _moves.Count)
            {
                _curMove = _moves.Count - 1;
            }

            if (_curMove < 0)
            {
                _curMove = 0;
            }
        }

        /// <summary>
        /// Appends candidate moves for the current game to _moves and then prunes them so only the
        /// highest-weighted ones remain. The first loop handles parts that move a card to a target
        /// place; the second handles click-only parts with no target place. Returns false when the
        /// best new weight was 0 and all new moves were removed.
        /// </summary>
        public bool AddArrows()
        {
            // Moves already in the list before this call are never weighed or pruned; only the
            // moves added from here on are.
            int previousNumArrows = _moves.Count;

            TutPlaySet set = _gamePlays[_gen.CurrentGame];

            if (set == null ||
                set.Parts == null)
            {
                Engine.Log.Error("TP not ok.");
                return false;
            }

            // Shared by both loops, so the empty-tableau scan is done at most once per call.
            ShouldProcessPlayPartVars spppvars =
                new ShouldProcessPlayPartVars();

            for (int a = 0;
                 a < set.Parts.Count;
                 a++)
            {
                TutPlayPart p = set.Parts[a];

                // Deck-click parts have no card to move; the second loop handles them.
                if (p.Type.ClickOnEmptyDeck != 0)
                {
                    continue;
                }

                // Skips parts whose game-code lists or empty-tableau condition rule them out.
                if (!ShouldProcessPlayPart(p, ref spppvars))
                {
                    continue;
                }

                //Calc from space card count and cards for from space, and/or

                int fromSpaceCount = 0;
                // Source places made of several groups set fromTab; deck and waste set fromSingle
                // with a count of 1. A place not listed here leaves the count at 0, so the part
                // adds no moves.
                CardsCore.CardGroupFixedCollection fromTab = null;
                CardsCore.CardGroup fromSingle = null;

                if (p.FromWhere == GenClass.GenPlace.Tableau)
                {
                    fromSpaceCount = _genCurrent.Tableaus.NumGroups;
                    fromTab = _genCurrent.Tableaus;
                }
                else if (p.FromWhere == GenClass.GenPlace.Fan)
                {
                    fromSpaceCount = _genCurrent.Fans.NumGroups;
                    fromTab = _genCurrent.Fans;
                }
                else if (p.FromWhere == GenClass.GenPlace.Deck)
                {
                    fromSpaceCount = 1;
                    fromSingle = _genCurrent.Deck;
                }
                else if (p.FromWhere == GenClass.GenPlace.Waste)
                {
                    fromSpaceCount = 1;
                    fromSingle = _genCurrent.Waste;
                }
                else if (p.FromWhere == GenClass.GenPlace.Cell)
                {
                    fromSpaceCount = _genCurrent.Cells.NumGroups;
                    fromTab = _genCurrent.Cells;
                }
                else if (p.FromWhere == GenClass.GenPlace.Reserve)
                {
                    fromSpaceCount = _genCurrent.Reserves.NumGroups;
                    fromTab = _genCurrent.Reserves;
                }

                //Calc to space card count and cards for to space, and/or

                int toSpaceCount = 0;
                // Target places are resolved the same way; a null or unlisted target leaves the
                // count at 0, so no target loop runs for this part.
                CardsCore.CardGroupFixedCollection toTab = null;
                CardsCore.CardGroup toSingle = null;

                if (p.ToWhere == GenClass.GenPlace.Foundation)
                {
                    toSpaceCount = _genCurrent.Foundations.NumGroups;
                    toTab = _genCurrent.Foundations;
                }
                else if (p.ToWhere == GenClass.GenPlace.Tableau)
                {
                    toSpaceCount = _genCurrent.Tableaus.NumGroups;
                    toTab = _genCurrent.Tableaus;
                }
                else if (p.ToWhere == GenClass.GenPlace.Fan)
                {
                    toSpaceCount = _genCurrent.Fans.NumGroups;
                    toTab = _genCurrent.Fans;
                }
                else if (p.ToWhere == GenClass.GenPlace.Reserve)
                {
                    toSpaceCount = _genCurrent.Reserves.NumGroups;
                    toTab = _genCurrent.Reserves;
                }
                else if (p.ToWhere == GenClass.GenPlace.Waste)
                {
                    toSpaceCount = 1;
                    toSingle = _genCurrent.Waste;
                }

                // Every source group is tried against every target group; a single deck or waste
                // source is used once.
                for (int fromSpaceIndex = 0;
                        fromSpaceIndex < fromSpaceCount;
                        fromSpaceIndex++)
                {
                    CardsCore.CardGroup fromGroup;

                    if (fromSingle != null)
                    {
                        fromGroup = fromSingle;
                    }
                    else if (fromTab != null)
                    {
                        fromGroup = fromTab[fromSpaceIndex];
                    }
                    else
                    {
                        Engine.Log.ErrorInternalError();
                        return false;
                    }

                    // By default every card from the bottom to the top is a candidate. An empty
                    // group gives fromMax -1, so no card is tried.
                    int fromMin = 0;
                    int fromMax = fromGroup._vars.NumCards - 1;

                    // Unless the part asks to check all cards, the range is narrowed here.
                    if (!p.Type.CheckAllFromCards)
                    {
                        // Stacked groups and OneOnly 2 parts offer only the top card.
                        if (fromGroup._vars.Align == CardsCore.CardGroup.AlignType.Stacked ||
                            p.Type.OneOnly == 2)
                        {
                            fromMin = fromGroup._vars.NumCards - 1;

                            if (fromMin < 0)
                            {
                                fromMin = 0;
                            }
                        }
                        else if (p.Type.AnyCardInGroup != 0)
                        {
                            // AnyCardInGroup also starts from the top card only; the Scorpion and
                            // Australian block below widens it again.
                            fromMin = fromGroup._vars.NumCards - 1;

                            if (fromMin < 0)
                            {
                                fromMin = 0;
                            }
                        }
                        else if (fromGroup._vars.NumCards > 0)
                        {
                            // Otherwise only the lowest card of the face-up run at the top is
                            // tried. For example, with 7 cards of which indices 4 to 6 are face
                            // up, the scan ends at the face-down card at 3, and the range becomes
                            // 4 to 4.
                            fromMin = fromGroup._vars.NumCards - 1;

                            for (int fromCardIndex = fromGroup._vars.NumCards - 1;
                                    fromCardIndex >= 0;
                                    fromCardIndex--)
                            {
                                if (fromGroup.GetCard(fromCardIndex)._faceUp)
                                {
                                    fromMin = fromCardIndex;
                                }
                                else
                                {
                                    fromCardIndex = -1;
                                }
                            }
                            fromMax = fromMin;
                        }
                    }

                    // For Scorpion-type and Australian games in non-stacked groups, the range
                    // restarts at 0 and then moves just above the highest face-down card up to
                    // fromMax. For example, with cards 0 to 3 face down and fromMax 6, the range
                    // becomes 4 to 6, so every face-up card can lead a group move.
                    if (_gen.IsCurrentGameAScorpionTypeGame(true, false, true) ||
                        _gen.IsGameAustralianPatience())
                    {
                        if (fromGroup != null &&
                            fromGroup._vars.Align != CardsCore.CardGroup.AlignType.Stacked)
                        {
                            fromMin = 0;

                            for (int fromCardIndex = fromMin;
                                 fromCardIndex <= fromMax;
                                 fromCardIndex++)
                            {
                                if (fromGroup.GetCard(fromCardIndex)._faceUp == false)
                                {
                                    fromMin = fromCardIndex + 1;
                                }
                            }                       
                        }
                    }

                    for (int fromCardIndex = fromMin;
                            fromCardIndex <= fromMax;
                            fromCardIndex++)
                    {
                        // Guards against a range that runs past the group, such as fromMin set
                        // beyond the last card.
                        if (fromCardIndex < 0 ||
                            fromCardIndex >= fromGroup._vars.NumCards)
                        {
                            continue;
                        }

                        // The game's selection state is borrowed for the test and put back right
                        // after, so the player's real selection is left as it was.
                        short oldSelPlace = _gen.SelectedPlace;
                        short oldSelCardNum = _gen.SelectedCardNum;

                        // Selection place numbers are the place value plus the group index, so the
                        // third tableau is Tableau + 2.
                        _gen.SelectedPlace = (short)((short)p.FromWhere + fromSpaceIndex);
                        _gen.SelectedCardNum = (short)fromCardIndex;

                        // Asks the game's standard pickup check whether this card could be lifted
                        // from here; cards it refuses are skipped without trying any target.
                        bool fromWhereIsGood = _gen.StdSelectionPickup(
                            0, true, 1, (short)p.FromWhere);

                        _gen.SelectedPlace = oldSelPlace;
                        _gen.SelectedCardNum = oldSelCardNum;

                        if (!fromWhereIsGood)
                        {
                            continue;
                        }

                        CardsCore.Card fromCard = fromGroup.GetCard(fromCardIndex);

                        for (int toSpaceIndex = 0;
                                toSpaceIndex < toSpaceCount;
                                toSpaceIndex++)
                        {
                            CardsCore.CardGroup toGroup;

                            if (toSingle != null)
                            {
                                toGroup = toSingle;
                            }
                            else if (toTab != null)
                            {
                                toGroup = toTab[toSpaceIndex];
                            }
                            else
                            {
                                Engine.Log.ErrorInternalError();
                                return false;
                            }

                            // May be null for an empty target, which the later checks treat as a
                            // move into a space.
                            CardsCore.Card toCard = toGroup.GetTopCard(false);

                            bool moveIsGood = true;

                            // Moving within the same group is only ruled out for vertical-from-top
                            // and stacked groups.
                            if (fromGroup == toGroup)
                            {
                                if (fromGroup.GetAlignType() == CardsCore.CardGroup.AlignType.VertFromTop ||
                                    fromGroup.GetAlignType() == CardsCore.CardGroup.AlignType.Stacked)
                                {
                                    moveIsGood = false;
                                }
                            }

                            // Within one place, a face-up card resting on a face-up card it
                            // already follows in sequence under the game's tableau or fan rule is
                            // not offered, so arrows do not suggest splitting a built run. OneOnly
                            // 2 and InSequenceAlso parts skip this test.
                            if (moveIsGood &&
                                !p.Type.InSequenceAlso &&
                                p.Type.OneOnly != 2 &&
                                p.FromWhere == p.ToWhere &&
                                fromCardIndex > 0 &&
                                fromCard != null &&
                                fromGroup.GetAlignType() != CardsCore.CardGroup.AlignType.Stacked)
                            {
                                CardsCore.Card fromCardBelow =
                                    fromGroup.GetCard(fromCardIndex - 1);

                                if (fromCardBelow != null &&
                                    fromCardBelow._faceUp &&
                                    fromCard._faceUp)
                                {
                                    bool issue = false;

                                    // Only tableau and fan sources have a sequence rule here;
                                    // other places log an error and leave the move allowed.
                                    if (p.FromWhere == GenClass.GenPlace.Tableau)
                                    {
                                        issue = _gen.AreCardsInSequence(
                                            _gen.GenCurrent.Vars.SelDropRule.TableauRule,
                                            fromCardBelow, fromCard, true);
                                    }
                                    else if (p.FromWhere == GenClass.GenPlace.Fan)
                                    {
                                        if (_gen.GenCurrent.Vars.SelDropRule.FanRule !=
                                            GenClass.GS_NO_RULE)
                                        {
                                            issue = _gen.AreCardsInSequence(
                                                _gen.GenCurrent.Vars.SelDropRule.FanRule,
                                                fromCardBelow, fromCard, true);
                                        }
                                    }
                                    else
                                    {
                                        Engine.Log.Error(
                                            "Not supported for FromWhere " +
                                            p.FromWhere + ".");
                                    }

                                    if (issue)
                                    {
                                        moveIsGood = false;
                                    }
                                }

                                if (moveIsGood)
                                {
                                    // For these games a card sitting on the same suit one rank
                                    // higher is already in place, for example a 7 of hearts on an
                                    // 8 of hearts, so it is not offered again.
                                    if (_gen.CurrentGame == _gen.GG_DOUBLE_SCORPION ||
                                        _gen.CurrentGame == _gen.GG_DOUBLE_SCORPION_EASIER ||
                                        _gen.CurrentGame == _gen.GG_FORTY_THIEVES ||
                                        _gen.CurrentGame == _gen.GG_FORTY_THIEVES_EASIER)
                                    {
                                        if (fromCardBelow != null &&
                                            fromCardBelow.GetSuit() == fromCard.GetSuit() &&
                                            fromCardBelow.GetRank() == (fromCard.GetRank() + 1))
                                        {
                                            moveIsGood = false;
                                        }
                                    }
                                }

                                if (moveIsGood)
                                {
                                    // Chinese Solitaire builds in alternate colours, so a card on
                                    // a different-colour card one rank higher is treated as
                                    // already in place.
                                    if (_gen.CurrentGame == _gen.GG_CHINESE_SOLITAIRE ||
                                        _gen.CurrentGame == _gen.GG_CHINESE_SOLITAIRE_EASIER)
                                    {
                                        if (fromCardBelow != null &&
                                            fromCardBelow.GetSuitColour() != fromCard.GetSuitColour() &&
                                            fromCardBelow.GetRank() == (fromCard.GetRank() + 1))
                                        {
                                            moveIsGood = false;
                                        }
                                    }
                                }

                                if (moveIsGood)
                                {
                                    // Cicely builds up or down in suit, so a same-suit neighbour
                                    // one rank either way counts as already in place.
                                    if (_gen.CurrentGame == _gen.GG_CICELY &&
                                        p.ToWhere == p.FromWhere &&
                                        fromCardBelow != null &&
                                        fromCardBelow.GetSuit() == fromCard.GetSuit() &&
                                        (fromCardBelow.GetRank() == (fromCard.GetRank() + 1) ||
                                         fromCardBelow.GetRank() == (fromCard.GetRank() - 1)))
                                    {
                                        moveIsGood = false;
                                    }
                                }
                            }

                            if (moveIsGood &&
                                _gen.IsGameATournamentTypeGame())
                            {
                                // For tournament-type games, an empty reserve is only a target
                                // when every reserve before it holds a card, so only the first
                                // empty reserve gets an arrow.
                                if (toCard == null &&
                                    p.ToWhere == GenClass.GenPlace.Reserve &&
                                    toSpaceIndex > 0)
                                {
                                    for (int reserveIndex = 0;
                                            reserveIndex < toSpaceIndex;
                                            reserveIndex++)
                                    {
                                        if (reserveIndex < _gen.GenCurrent.Reserves.NumGroups &&
                                            _gen.GenCurrent.Reserves[reserveIndex].GetNumCards() == 0)
                                        {
                                            moveIsGood = false;
                                            reserveIndex = toSpaceIndex;
                                        }
                                    }
                                }

                                // Foundations work in two halves, 0 to 3 and 4 to 7; an empty
                                // foundation gets an arrow only when it is the first empty one in
                                // its half. Indices 0 and 4 are always allowed.
                                if (toCard == null &&
                                    p.ToWhere == GenClass.GenPlace.Foundation &&
                                    ((toSpaceIndex > 0 &&
                                      toSpaceIndex < 4)
                                     ||
                                     (toSpaceIndex > 4 &&
                                      toSpaceIndex < 8)))
                                {
                                    // startPoint picks the half: index 6 checks foundations 4 and
                                    // 5.
                                    int startPoint = 0;

                                    if (toSpaceIndex >= 4)
                                    {
                                        startPoint = 4;
                                    }

                                    for (int foundationIndex = startPoint;
                                            foundationIndex < toSpaceIndex;
                                            foundationIndex++)
                                    {
                                        if (foundationIndex < _gen.GenCurrent.Foundations.NumGroups &&
                                            _gen.GenCurrent.Foundations[foundationIndex].GetNumCards() == 0)
                                        {
                                            moveIsGood = false;
                                            foundationIndex = toSpaceIndex;
                                        }
                                    }
                                }
                            }

                            // The pickup and drop checks below only run when the target holds a
                            // card; moves into spaces rely on CalcMoveWeight alone.
                            if (moveIsGood &&
                                fromGroup != null &&
                                toGroup != null &&
                                fromCard != null &&
                                fromCard != toCard)
                            {
                                GenClass.Gen genCurrent = _gen.GenCurrent;

                                if (toCard != null)
                                {
                                    // The test needs an empty selection, since it borrows the
                                    // selection fields; otherwise it logs and lets the move
                                    // through unchecked.
                                    if (genCurrent.Selection.IsEmpty())
                                    {
                                        if (_gen.GenProc.SelectionFunc != null)
                                        {
                                            short prevSelFromWhere = genCurrent.Selection.FromWhere;
                                            short prevSelPlace = _gen.SelectedPlace;
                                            short prevSelCardNum = _gen.SelectedCardNum;

                                            // Saved values are restored after both checks,
                                            // whatever they return.
                                            genCurrent.Selection.FromWhere =
                                                (short)((int)p.FromWhere + fromSpaceIndex);
                                            _gen.SelectedPlace = genCurrent.Selection.FromWhere;
                                            _gen.SelectedCardNum = (short)fromCardIndex;

                                            // First the game's own selection function is called
                                            // with the source as the selected place; if it
                                            // refuses, the drop test is skipped.
                                            if (!_gen.GenProc.SelectionFunc(0, true, 2))
                                            {
                                                moveIsGood = false;
                                            }

                                            if (moveIsGood)
                                            {
                                                // While this flag is set and the source is
                                                // shortened, the second call can judge the drop as
                                                // if the cards had been lifted.
                                                _gen.IgnoreSelectionPickup = true;

                                                short prevNumCards = fromGroup.GetNumCards();
                                                // Hides the chosen card and everything above it. For
                                                // example, testing card 4 of a 7-card group leaves 4
                                                // cards, just as after picking up cards 4 to 6.
                                                fromGroup.SetNumCards((short)fromCardIndex);

                                                // Points at the target group's top card for the drop
                                                // test.
                                                _gen.SelectedPlace =
                                                    (short)((int)p.ToWhere.Value + toSpaceIndex);
                                                _gen.SelectedCardNum =
                                                    (short)(toGroup.GetNumCards() - 1);

                                                if (!_gen.GenProc.SelectionFunc(0, false, 2))
                                                {
                                                    moveIsGood = false;
                                                }

                                                // Must run before anything else reads the group, or
                                                // the source would keep showing too few cards.
                                                fromGroup.SetNumCards(prevNumCards);
                                                _gen.IgnoreSelectionPickup = false;
                                            }

                                            genCurrent.Selection.FromWhere = prevSelFromWhere;
                                            _gen.SelectedPlace = prevSelPlace;
                                            _gen.SelectedCardNum = prevSelCardNum;
                                        }
                                        else
                                        {
                                            Engine.Log.Error("No sel func set.");
                                        }
                                    }
                                    else
                                    {
                                        Engine.Log.Error("Selection is not empty.");
                                    }
                                }

                                // Weight stays 0 for refused moves, which keeps them out of the
                                // list below.
                                float weight = 0;

                                if (moveIsGood)
                                {
                                    weight = CalcMoveWeight(
                                        true, a, p,
                                        fromGroup, fromSpaceIndex, fromCardIndex,
                                        fromCard,
                                        toGroup, toSpaceIndex,
                                        toGroup._vars.NumCards - 1,
                                        toCard);
                                }

                                // Moves past TP_MAX_MOVES are dropped silently.
                                if (weight > 0 &&
                                    _moves.Count < TP_MAX_MOVES)
                                {
                                    TutMove move = new TutMove();

                                    // If the same two cards already form a move in the other
                                    // direction, this one is skipped, so each pair gets one arrow.
                                    bool sameMove = false;

                                    //Is there already a move the other way round between these cards?
                                    for (int d = 0;
                                         d < _moves.Count;
                                         d++)
                                    {
                                        TutMove m = _moves[d];

                                        if (m.FromGroup == toGroup &&
                                            m.FromCard == toCard &&
                                            m.ToGroup == fromGroup &&
                                            m.ToCard == fromCard)
                                        {
                                            sameMove = true;
                                        }
                                    }

                                    if (sameMove == false)
                                    {
                                        move.Tpp = p;
                                        move.FromGroup = fromGroup;
                                        move.FromCard = fromCard;
                                        move.FromGroupNum = fromSpaceIndex;
                                        move.FromCardNum = fromCardIndex;
                                        move.ToGroup = toGroup;
                                        move.ToCard = toCard;
                                        move.ToGroupNum = toSpaceIndex;
                                        move.ToCardNum = toGroup._vars.NumCards - 1;
                                        move.Weight = weight;
                                        // Only a top card gets an arrow from its centre; a card
                                        // lower in a group is pointed at from a quarter card
                                        // height further down.
                                        move.FromCenterOfCard =
                                            fromCardIndex == fromGroup._vars.NumCards - 1;

                                        Microsoft.Xna.Framework.Vector3 arrowStart;

                                        // The arrow ends on the target's top card, or on the group
                                        // position when the target is empty.
                                        if (toCard != null)
                                        {
                                            arrowStart = fromCard.GetActualPos();
                                            var arrowEnd = toCard.GetActualPos();
                                            SetupArrow(arrowStart, arrowEnd, ref move);
                                        }
                                        else
                                        {
                                            arrowStart = fromCard.GetActualPos();
                                            SetupArrow(
                                                arrowStart, toGroup._vars.Pos, ref move);
                                        }
                                        _moves.Add(move);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Second loop: parts with no target place, which are deck clicks and the removal of a
            // single King. Moves added here start at weight 0 and are weighed in the pruning pass
            // below.
            for (int a = 0;
                 a < set.Parts.Count;
                 a++)
            {
                TutPlayPart p = set.Parts[a];

                // Parts loaded from a file always carry a target value, so they reach this loop
                // only when it is GenPlace.None.
                if (p.ToWhere.HasValue &&
                    p.ToWhere != GenClass.GenPlace.None)
                {
                    continue;
                }

                if (!ShouldProcessPlayPart(p, ref spppvars))
                {
                    continue;
                }

                CardsCore.CardGroup c = null;
                int ind = -1;

                // Custom no-target parts are only handled for Pyramid variants, where they point
                // at a King to remove; c is left null in any other game.
                if (p.Type.CustomRule != 0)
                {
                    if (_gen.IsGameAPyramidVariant())
                    {
                        if (_gen.CurrentGame == _gen.GG_PYRAMID_A &&
                            p.FromWhere == GenClass.GenPlace.Deck)
                        {
                            c = _genCurrent.Deck;
                            ind = 0;

                            // Deck or waste: the arrow is kept only when their top card is a King.
                            if (c.GetTopCard() == null ||
                                c.GetTopCard(true)._rank !=
                                    CardsCore.Cards.Rank.King)
                            {
                                c = null;
                            }
                        }
                        else if (p.FromWhere == GenClass.GenPlace.Waste)
                        {
                            c = _genCurrent.Waste;
                            ind = 0;
                            if (c.GetTopCard() == null ||
                                c.GetTopCard(true)._rank !=
                                    CardsCore.Cards.Rank.King)
                            {
                                c = null;
                            }
                        }
                        else if (p.FromWhere == GenClass.GenPlace.Reserve)
                        {
                            // Reserves are scanned from the first; the first reserve whose top
                            // card is a King is used and the loop is ended by jumping the counter
                            // past the end.
                            bool hasKing = false;

                            for (int a2 = 0;
                                 a2 < _genCurrent.Reserves.NumGroups;
                                 a2++)
                            {
                                c = _genCurrent.Reserves[a2];
                                ind = a2;

                                if (c.GetTopCard() != null &&
                                    c.GetTopCard(true)._rank ==
                                        CardsCore.Cards.Rank.King)
                                {
                                    hasKing = true;
                                    a2 = _genCurrent.Reserves.NumGroups;
                                }
                            }

                            if (hasKing == false)
                            {
                                c = null;
                            }
                        }
                        else if (_gen.CurrentGame == _gen.GG_GIZA &&
                                 p.FromWhere == GenClass.GenPlace.Tableau)
                        {
                            // Giza also checks its tableaus, in the same way.
                            bool hasKing = false;

                            for (int a2 = 0;
                                 a2 < _genCurrent.Tableaus.NumGroups;
                                 a2++)
                            {
                                c = _genCurrent.Tableaus[a2];
                                ind = a2;

                                if (c.GetTopCard() != null &&
                                    c.GetTopCard(true)._rank ==
                                        CardsCore.Cards.Rank.King)
                                {
                                    hasKing = true;
                                    a2 = _genCurrent.Tableaus.NumGroups;
                                }
                            }

                            if (hasKing == false)
                            {
                                c = null;
                            }
                        }
                    }
                }
                else
                {
                    // A non-custom part without a target is a deck click; any other source is
                    // logged and gets no arrow.
                    if (p.FromWhere == GenClass.GenPlace.Deck)
                    {
                        c = _genCurrent.Deck;
                        ind = 0;
                    }
                    else
                    {
                        Engine.Log.Error(
                            "Unexpected from where [" + 
                                p.FromWhere + "]");
                    }
                }

                if (c != null)
                {
                    // A group with cards gets a click arrow aimed at it from the upper right.
                    // There is no source card, so its weight later comes only from priority and
                    // extra weight.
                    if (c._vars.NumCards > 0)
                    {
                        TutMove m = new TutMove
                        {
                            Tpp = p,
                            FromGroup = null,
                            FromCard = null,
                            FromGroupNum = -1,
                            FromCardNum = -1,
                            ToGroup = c,
                            ToCard = c.GetTopCard(true),
                            ToGroupNum = ind,
                            ToCardNum = c._vars.NumCards - 1,
                            Weight = 0,
                            FromCenterOfCard = true
                        };
                        // The arrow starts 0.3 card widths right of the group position and 0.8
                        // card heights above it. For example, with 100 by 140 cards the start is
                        // 30 right and 112 up.
                        var a2 = c._vars.Pos;
                        a2.X += _game.GetLoadCards().CardWidth * 
                            TP_SINGLE_CARD_ARROW_X_MULT;
                        a2.Y -= _game.GetLoadCards().CardHeight * 
                            TP_SINGLE_CARD_ARROW_Y_MULT;
                        SetupArrow(a2, c._vars.Pos, ref m);
                        _moves.Add(m);
                    }
                    else if (p.Type.ClickOnEmptyDeck != 0 &&
                                p.FromWhere == GenClass.GenPlace.Deck)
                    {
                        // An empty deck only gets an arrow from parts marked to click an empty
                        // deck.
                        bool canAdd = true;

                        // In these games the deck can only be turned over while the waste still
                        // holds cards, so both being empty means nothing to click.
                        if (_gen.IsGameKlondikeOrLasVegas(true) ||
                            _gen.IsGameAustralianPatience() ||
                            _gen.IsGameACrazyQuiltGame())
                        {
                            if (_genCurrent.Deck.GetNumCards() <= 0 &&
                                _genCurrent.Waste.GetNumCards() <= 0)
                            {
                                canAdd = false;
                            }
                        }

                        // These games, or parts marked OnlyIfCVarPostitive, only get the arrow
                        // while the game's CVar1 is positive.
                        if (p.Type.OnlyIfCVarPostitive ||
                            _gen.CurrentGameIsPyramidAOrB() ||
                            _gen.IsGameACrazyQuiltGame() ||
                            _gen.CurrentGame == _gen.GG_GAPS ||
                            _gen.CurrentGame == _gen.GG_FOURTEEN_OUT)
                        {
                            if (_genCurrent.Vars.CVar1 <= 0)
                            {
                                canAdd = false;
                            }
                        }
                        
                        if (canAdd)
                        {
                            TutMove m = new TutMove
                            {
                                Tpp = p,
                                FromGroup = null,
                                FromCard = null,
                                FromGroupNum = -1,
                                FromCardNum = -1,
                                ToGroup = c,
                                ToCard = c.GetTopCard(false),
                                ToGroupNum = ind,
                                ToCardNum = c._vars.NumCards - 1,
                                Weight = 0,
                                FromCenterOfCard = true
                            };
                            var a2 = c._vars.Pos;
                            a2.X += _game.GetLoadCards().CardWidth * 
                                TP_SINGLE_CARD_ARROW_X_MULT;
                            a2.Y -= _game.GetLoadCards().CardHeight * 
                                TP_SINGLE_CARD_ARROW_Y_MULT;
                            SetupArrow(a2, c._vars.Pos, ref m);
                            _moves.Add(m);
                        }
                    }
                }
            }

            // Stays -1 when this call added no moves, which makes the method return true without
            // pruning.
            float biggestWeight = -1;

            if (_moves.Count - previousNumArrows > 0)
            {
                biggestWeight = 0;

                // Pruning over the new moves in passes: pass 1 fills in missing weights and finds
                // the largest, pass 2 removes the first move below it. After a removal the pass
                // counter is set to -1, so the loop runs again from pass 0 with weights refreshed,
                // then 1, then 2, until all remaining new moves share the largest weight.
                for (int a = 1; a < 3; a++)
                {
                    // Resets the maximum before the passes that rebuild it.
                    if (a == 0 ||
                        a == 1)
                    {
                        biggestWeight = -99999;
                    }

                    for (int b = previousNumArrows;
                         b < _moves.Count;
                         b++)
                    {
                        var move = _moves[b];

                        CardsCore.Card
                            oldFromCard = move.FromCard,
                            oldToCard = move.ToCard;

                        float weight = move.Weight;

                        // Only click-only moves still have weight 0 here; CalcMoveWeight with no
                        // source card scores them from priority and extra weight. For example, a
                        // Klondike deck advance at priority 1 gets 100 + 1 = 101.
                        if (weight == 0)
                        {
                            weight = CalcMoveWeight(
                                true, b, move.Tpp, move.FromGroup,
                                move.FromGroupNum, move.FromCardNum, oldFromCard,
                                move.ToGroup, move.ToGroupNum, move.ToCardNum,
                                oldToCard);
                        }

                        move.Weight = weight;

                        if (a == 1)
                        {
                            if (weight >= biggestWeight)
                            {
                                biggestWeight = weight;
                            }
                        }

                        if (a == 2)
                        {
                            // Breaking out of the inner loop after one removal keeps the indices
                            // valid, since RemoveAt shifts the later entries. For example, a
                            // tableau move weighted 740 removes a deck arrow weighted 101.
                            if (weight < biggestWeight)
                            {
                                _moves.RemoveAt(b);
                                a = -1;
                                b = _moves.Count;
                            }
                        }
                    }
                }
            }

            // A best weight of 0 means no new move earned anything, so every new move is removed
            // and the caller gets false.
            if (biggestWeight == 0)
            {
                while (_moves.Count > previousNumArrows)
                {
                    _moves.RemoveAt(_moves.Count - 1);
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Filters a part before any cards are tried: it needs an empty tableau when
        /// MustHaveEmptyTableau is set, the current game code on OnlyForGameCodes when that list
        /// exists, and a code absent from NotForGameCodes.
        /// </summary>
        bool ShouldProcessPlayPart(TutPlayPart p,
            ref ShouldProcessPlayPartVars vars)
        {
            // The empty-tableau answer is worked out once and stored in vars for the remaining
            // parts.
            if (p.Type.MustHaveEmptyTableau)
            {
                if (vars.HasEmptyTableau == null)
                {
                    vars.HasEmptyTableau = false;

                    foreach (var t in _gen.GenCurrent.Tableaus)
                    {
                        if (t.IsEmpty())
                        {
                            vars.HasEmptyTableau = true;
                            break;
                        }
                    }
                }

                if (vars.HasEmptyTableau == false)
                {
                    return false;
                }
            }

            if (p.Type.OnlyForGameCodes != null ||
                p.Type.NotForGameCodes != null)
            {
                // Both lists are compared with the game code as a string, using the string
                // extension Is.
                string gameCode = _gen.GetCurrentGameCodeAsString();

                if (p.Type.OnlyForGameCodes != null)
                {
                    bool foundGameCode = false;

                    foreach (string s in p.Type.OnlyForGameCodes)
                    {
                        if (s.Is(gameCode))
                        {
                            foundGameCode = true;
                            break;
                        }
                    }

                    if (!foundGameCode)
                    {
                        return false;
                    }
                }

                if (p.Type.NotForGameCodes != null)
                {
                    foreach (string s in p.Type.NotForGameCodes)
                    {
                        if (s.Is(gameCode))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Scores one move under a part's rules; 0 means rejected, and any positive value is the
        /// score. Each matched rule adds its weight times 20, priority adds priority times 100, and
        /// ExtraWeight, space and reveal awards are added on top. For example, a Klondike red 6
        /// onto a black 7 at priority 7 under the different-colour preset scores 20 + 20 + 700 =
        /// 740.
        /// </summary>
        public float CalcMoveWeight(
            bool fromTut,
            int moveNum,
            TutPlayPart p,
            CardsCore.CardGroup fgroup,
            int fromGroupNum,
            int fromCardNum,
            CardsCore.Card fc,
            CardsCore.CardGroup tgroup,
            int toGroupNum,
            int toCardNum,
            CardsCore.Card tc)
        {
            // A card reference left over from an emptied group is treated as no card.
            if (fc != null &&
                fgroup != null &&
                fgroup._vars.NumCards <= 0)
            {
                fc = null;
            }

            if (tc != null &&
                tgroup != null &&
                tgroup._vars.NumCards <= 0)
            {
                tc = null;
            }

            if (p == null ||
                tgroup == null)
            {
                return 0;
            }

            // A card can never move onto itself; the internal error is only logged for calls from
            // the tutorial.
            if (fc != null &&
                tc == fc)
            {
                if (fromTut)
                {
                    Engine.Log.ErrorInternalError();
                }
                return 0;
            }

            // The cards must still match the given indices; a mismatch means the move is stale, so
            // it scores 0.
            if (fc != null)
            {
                if (fgroup == null ||
                    fc != fgroup.GetCard(fromCardNum))
                {
                    Engine.Log.Error("Invalid from card");
                    return 0;
                }
            }

            if (tc != null)
            {
                if (tgroup == null ||
                    tc != tgroup.GetCard(toCardNum))
                {
                    Engine.Log.Error("Invalid to card");
                    return 0;
                }
            }

            var t = p.Type;
            bool good = true;
            float weight = 0;

            // A full target group takes no more cards.
            if (good &&
                fc != null &&
                tgroup != null &&
                tgroup._vars.NumCards >= tgroup._vars.MaxCards)
            {
                //To group has maximum cards
                good = false;
            }

            // When the target is empty, ToSpaceNeedsRank fixes the only rank allowed in, for
            // example 13 for the King-to-space preset.
            if (good &&
                fc != null &&
                tc == null &&
                t.ToSpaceNeedsRank > 0 &&
                (int)fc.GetRank() != t.ToSpaceNeedsRank)
            {
                good = false;
            }

            // For tutorial moves, a card at the bottom of its group going into an empty space is
            // refused unless AllowMoveFromSpaceToSpace is set, when its source is neither waste
            // nor deck and the target is not a foundation, or when source and target are the same
            // place. For example, a Klondike King alone at the bottom of a tableau is not sent to
            // another empty tableau.
            if (fromTut &&
                good != false &&
                fc != null &&
                tc == null &&
                fromCardNum == 0 &&
                t.CustomRule == 0)
            {
                if (!p.Type.AllowMoveFromSpaceToSpace)
                {
                    if ((p.FromWhere != GenClass.GenPlace.Waste &&
                        p.FromWhere != GenClass.GenPlace.Deck &&
                        p.ToWhere != GenClass.GenPlace.Foundation) ||
                        p.FromWhere == p.ToWhere)
                    {
                        good = false;
                    }
                }
            }

            // Stacked targets only accept the source group's top card.
            if (good &&
                fc != null &&
                fgroup != null &&
                tgroup != null &&
                tgroup.GetAlignType() ==
                    CardsCore.CardGroup.AlignType.Stacked &&
                fc != fgroup.GetTopCard(true))
            {
                good = false;
            }

            // Despite its name, this holds the rank required for an empty tableau, fan or
            // foundation, and stays 0 when no rank is required.
            int foundationRankNeeded = 0;

            if (good &&
                fc != null &&
                tc == null)
            {
                // Only tableau and fan targets have a space rule here; other targets leave
                // whichRule at 0.
                short whichRule = 0;

                if (p.ToWhere == GenClass.GenPlace.Tableau)
                {
                    whichRule = _genCurrent.Vars.SelDropRule.TableauSpaceRule;
                }
                else if (p.ToWhere == GenClass.GenPlace.Fan)
                {
                    whichRule = _genCurrent.Vars.SelDropRule.FanSpaceRule;
                }

                // A disabled space rule means no card may go into an empty group of that kind.
                if (whichRule == GenClass.GS_DISABLE)
                {
                    good = false;
                }
                else
                {
                    if (p.ToWhere == GenClass.GenPlace.Tableau)
                    {
                        foundationRankNeeded = _genCurrent.Vars.TableauSpaceRank;
                    }
                    else if (p.ToWhere == GenClass.GenPlace.Fan)
                    {
                        foundationRankNeeded = (int)_genCurrent.Vars.FanSpaceRank;
                    }
                    else if (p.ToWhere == GenClass.GenPlace.Foundation)
                    {
                        foundationRankNeeded = (int)_genCurrent.Vars.FoundationRank;
                    }

                    // With the first-four-up, last-four-down foundation rule, empty foundations 0
                    // to 3 need rank 1 and refuse parts with positive RankHigher, while empty
                    // foundations 4 to 7 need a King and refuse negative RankHigher.
                    if (p.ToWhere == GenClass.GenPlace.Foundation &&
                        _genCurrent.Vars.SelDropRule.FoundationRule ==
                            GenClass.GS_FOUNDATION_FIRST_4_UP_LAST_4_DOWN)
                    {
                        if (toGroupNum >= 0 &&
                            toGroupNum < 4)
                        {
                            foundationRankNeeded = 1;

                            if (p.Type.RankHigher > 0)
                            {
                                good = false;
                            }
                        }
                        else if (toGroupNum >= 4 &&
                                 toGroupNum < 8)
                        {
                            foundationRankNeeded =
                                (int)CardsCore.Cards.Rank.King;

                            if (p.Type.RankHigher < 0)
                            {
                                good = false;
                            }
                        }

                        // With eight foundations, a suit already begun in the same half cannot
                        // start a second foundation there; the counter jumps to 8 to end the loop.
                        if (good &&
                            _genCurrent.Foundations.NumGroups == 8 &&
                            fc != null &&
                            (toGroupNum >= 0 &&
                             toGroupNum < 8))
                        {
                            int startIndex = 0;

                            if (toGroupNum >= 4)
                            {
                                startIndex = 4;
                            }

                            for (int a = startIndex; a < startIndex + 4; a++)
                            {
                                if (_genCurrent.Foundations[a].GetNumCards() > 0 &&
                                    _genCurrent.Foundations[a].GetTopCard(true).GetSuit() == fc.GetSuit())
                                {
                                    a = 8;
                                    good = false;
                                }
                            }
                        }
                    }

                    if (good &&
                        foundationRankNeeded != 0)
                    {
                        // A value of -1 means one below the game's foundation rank, wrapping under
                        // 1 to King. For example, foundation rank 1 gives King, and foundation
                        // rank 7 gives 6.
                        if (foundationRankNeeded == -1)
                        {
                            foundationRankNeeded =
                                (int)_genCurrent.Vars.FoundationRank - 1;

                            if (foundationRankNeeded < 1)
                            {
                                foundationRankNeeded =
                                    (int)CardsCore.Cards.Rank.King;
                            }
                        }
                        // The card must have exactly the needed rank to go into the space.
                        if ((int)fc._rank !=
                            foundationRankNeeded)
                        {
                            good = false;
                        }
                    }
                }
            }

            // Suit, colour and rank rules share one pattern: 2 requires a match, -2 forbids one,
            // and a match in the direction of the sign adds the rule's weight times 20. So 1 or -1
            // only adds a bonus without rejecting.
            if (good &&
                fc != null &&
                tc != null &&
                t.SameSuit != 0)
            {
                bool car;
                if (tc._suit == fc._suit)
                {
                    car = true;
                }
                else
                {
                    car = false;
                }
                if (t.SameSuit == 2 &&
                    car == false)
                {
                    good = false;
                }
                if (t.SameSuit == -2 &&
                    car)
                {
                    good = false;
                }
                // Only reached when any requirement passed.
                if (good)
                {
                    if ((t.SameSuit > 0 &&
                        car) ||
                        (t.SameSuit < 0 &&
                        !car))
                    {
                        weight += t.SameSuitWeight * 20;
                    }
                }
            }

            if (good &&
                fc != null &&
                tc != null &&
                t.SameColour != 0)
            {
                // Colour comparison is left to GenClass.
                bool match = _gen.AreSuitsSameColour(
                    tc._suit, fc._suit);
                if (t.SameColour == 2 &&
                    !match)
                {
                    good = false;
                }
                if (t.SameColour == -2 &&
                    match)
                {
                    good = false;
                }
                if (good)
                {
                    if ((t.SameColour > 0 &&
                        match) ||
                        (t.SameColour < 0 &&
                        !match))
                    {
                        weight += t.SameColourWeight * 20;
                    }
                }
            }

            if (good &&
                fc != null &&
                tc != null &&
                t.SameRank != 0)
            {
                bool matches;
                if (tc._rank == fc._rank)
                {
                    matches = true;
                }
                else
                {
                    matches = false;
                }
                if (t.SameRank == 2 &&
                    !matches)
                {
                    good = false;
                }
                if (t.SameRank == -2 &&
                    matches)
                {
                    good = false;
                }
                if (good)
                {
                    if ((t.SameRank > 0 &&
                        matches) ||
                        (t.SameRank < 0 &&
                        !matches))
                    {
                        weight += t.SameRankWeight * 20;
                    }
                }
            }

            // RankHigher 1 requires AreRanksSequentialUp(from rank, to rank), -1 requires
            // AreRanksSequentialDown, and 3 accepts either; moves that are not one step apart are
            // refused for any nonzero value.
            if (good &&
                fc != null &&
                tc != null &&
                t.RankHigher != 0)
            {
                sbyte isHigherOrLower = 0;

                if (_gen.AreRanksSequentialUp(fc._rank, tc._rank))
                {
                    isHigherOrLower = 1;
                }
                else if (_gen.AreRanksSequentialDown(fc._rank, tc._rank))
                {
                    isHigherOrLower = -1;
                }

                // The part's RanksAreWrapped flag is the one used below even when it differs from
                // the game's own setting; the mismatch is only logged.
                if(_gen.GenCurrent.Vars.RankWrapped != t.RanksAreWrapped)
                {
                    Engine.Log.Error("(Ranks wrapped problem)");
                }

                if (t.RanksAreWrapped)
                {
                    //This means that something like a King is only slightly lower
                    //than an Ace (since there it would be two lower).

                    if (tc._rank == CardsCore.Cards.Rank.AceLow ||
                        tc._rank == CardsCore.Cards.Rank.AceHigh)
                    {
                        if (fc._rank == CardsCore.Cards.Rank.King)
                        {
                            isHigherOrLower = 1;
                        }
                    }

                    if (fc._rank == CardsCore.Cards.Rank.AceLow ||
                        fc._rank == CardsCore.Cards.Rank.AceHigh)
                    {
                        if (tc._rank == CardsCore.Cards.Rank.King)
                        {
                            isHigherOrLower = -1;
                        }
                    }
                }

                // Values 2 and -2 fall into the else branch and are checked like 1 and -1.
                if (t.RankHigher == 3)
                {
                    if (isHigherOrLower != 1 &&
                        isHigherOrLower != -1)
                    {
                        good = false;
                    }
                }
                else
                {
                    if (t.RankHigher > 0 &&
                        isHigherOrLower != 1)
                    {
                        good = false;
                    }
                    if (t.RankHigher < 0 &&
                        isHigherOrLower != -1)
                    {
                        good = false;
                    }
                }

                if (good)
                {
                    // In these games, on foundations, a positive RankHigher is only accepted from
                    // foundation index 4 upward and a negative one only below 4, matching the two
                    // halves checked for empty foundations above.
                    if ( _gen.CurrentGame == _gen.GG_TWENTY ||
                        _gen.IsGameACrazyQuiltGame() ||
                        _gen.IsGameATournamentTypeGame())
                    {
                        if (p.ToWhere == GenClass.GenPlace.Foundation)
                        {
                            if (t.RankHigher > 0 &&
                                toGroupNum < 4)
                            {
                                good = false;
                            }
                            if (t.RankHigher < 0 &&
                                toGroupNum >= 4)
                            {
                                good = false;
                            }
                        }
                    }
                }

                if (good)
                {
                    if (t.RankHigher == 3)
                    {
                        if (isHigherOrLower != 0)
                        {
                            weight += t.RankHigherWeight * 20;
                        }
                    }
                    else
                    {
                        if (t.RankHigher > 0 &&
                            isHigherOrLower > 0)
                        {
                            weight += t.RankHigherWeight * 20;
                        }
                        if (t.RankHigher < 0 &&
                            isHigherOrLower < 0)
                        {
                            weight += t.RankHigherWeight * 20;
                        }
                    }

                    // Values 2 and -2 add a rank-based bonus on top. For example, onto a target of
                    // rank 10, 2 adds 10 and -2 adds 14 - 10 = 4.
                    if (t.RankHigher == 2 &&
                        isHigherOrLower > 0)
                    {
                        weight += (int)tc._rank;
                    }
                    if (t.RankHigher == -2 &&
                        isHigherOrLower < 0)
                    {
                        weight += 14 - (int)tc._rank;
                    }
                }
            }

            // ToMustBeEmpty 1 requires an empty target; any negative value refuses an empty
            // target, except -2 when the moving card has the rank worked out for that space above.
            if (good &&
                t.ToMustBeEmpty != 0)
            {
                if (t.ToMustBeEmpty > 0 &&
                    tc != null)
                {
                    good = false;
                }
                if (t.ToMustBeEmpty < 0 &&
                    tc == null)
                {
                    if (t.ToMustBeEmpty != -2 ||
                        fc._rank != (CardsCore.Cards.Rank)foundationRankNeeded)
                    {
                        good = false;
                    }
                }
            }

            // Custom rules are only known for Pyramid variants, Gaps and Fourteen Out; in any
            // other game a custom rule refuses the move.
            if (good &&
                t.CustomRule != 0)
            {
                float customWeight = 1;

                // Pyramid rule 1 needs two cards whose rank values sum to 13, for example 6 and 7.
                // Rule 2 accepts only a lone King, either as the source with no target or as the
                // target with no source.
                if (_gen.IsGameAPyramidVariant())
                {
                    if (t.CustomRule == 1)
                    {
                        if (fc == null ||
                            tc == null ||
                            fc.GetRankValueAces1() + tc.GetRankValueAces1() != 13)
                        {
                            good = false;
                        }
                    }
                    else if (t.CustomRule == 2)
                    {
                        if ((tc != null ||
                            fc == null ||
                            fc._rank != CardsCore.Cards.Rank.King) &&
                            (fc != null ||
                             tc == null ||
                             tc._rank != CardsCore.Cards.Rank.King)
                            )
                        {
                            good = false;
                        }
                    }
                    else
                    {
                        good = false;
                    }
                }
                else if (_gen.CurrentGame == _gen.GG_GAPS)
                {
                    // Gaps rules only apply to a card going into a gap; the game's own
                    // GapsCanMoveCardToTableau check must pass first.
                    if (fc != null && tc == null)
                    {
                        if (_gen.GapsCanMoveCardToTableau(fromGroupNum, fc,
                            toGroupNum, true) == false)
                        {
                            good = false;
                        }

                        if (good &&
                            t.CustomRule == 1)
                        {
                            // Rule 1 accepts a card only when it extends a correct run from the
                            // row start. The gap must not be leftmost in its row, and the tableau
                            // to its left must hold exactly one card of the same suit one rank
                            // lower.
                            if (toGroupNum > 0 &&
                                _gen.GapsIsLeftmostTab(toGroupNum) == false &&
                                fc != null)
                            {
                                var toLeftTabGroup =
                                    _genCurrent.Tableaus[toGroupNum - 1];

                                if (toLeftTabGroup._vars.NumCards != 1)
                                {
                                    good = false;
                                }

                                if (good &&
                                    toLeftTabGroup.GetCard(0)._suit !=
                                        fc._suit)
                                {
                                    good = false;
                                }

                                if (good &&
                                    toLeftTabGroup.GetCard(0)._rank !=
                                        fc._rank - 1)
                                {
                                    good = false;
                                }

                                // Tableau indices fall into rows of 13, so integer division finds
                                // the row start, for example 16 / 13 * 13 = 13.
                                int toLeftmostIndex =
                                    (toGroupNum / 13) * 13;

                                // The gap must sit at row start + rank - 2. For example, a 5 must
                                // go to 13 + 3 = 16, with tableaus 13, 14 and 15 holding the 2, 3
                                // and 4 of its suit.
                                if (toGroupNum != toLeftmostIndex +
                                    ((int)fc._rank - 2))
                                {
                                    good = false;
                                }

                                // Every place from the row start up to the gap must already hold
                                // the matching card of the suit, ranks 2 upward.
                                for (int a = toLeftmostIndex; a < toGroupNum; a++)
                                {
                                    if (_genCurrent.Tableaus[a]._vars.NumCards != 1 ||
                                        _genCurrent.Tableaus[a].GetCard(0)._suit !=
                                            fc._suit ||
                                        (int)_genCurrent.Tableaus[a].GetCard(0)._rank !=
                                            (a - toLeftmostIndex) + 2)
                                    {
                                        good = false;
                                    }
                                }

                                // A card whose left neighbour holds a King is not offered.
                                if (fromGroupNum > 0
                                    &&_gen.GapsIsLeftmostTab(fromGroupNum) == false &&
                                    _genCurrent.Tableaus[fromGroupNum - 1]._vars.NumCards == 1 &&
                                    _genCurrent.Tableaus[fromGroupNum - 1].GetCard(0)._rank ==
                                    CardsCore.Cards.Rank.King)
                                {
                                    good = false;
                                }
                            }
                            else
                            {
                                good = false;
                            }
                        }

                        // Rule 2 covers any card except a Two, and rule 3 covers only Twos, so
                        // each Gaps part explains its own kind of move.
                        if(good && t.CustomRule == 2)
                        {
                            if(fc._rank == CardsCore.Cards.Rank.Two)
                            {
                                good = false;
                            }
                        }

                        if (good && t.CustomRule == 3)
                        {
                            if (fc._rank != CardsCore.Cards.Rank.Two)
                            {
                                good = false;
                            }
                        }
                    }
                    else
                    {
                        good = false;
                    }
                }
                else if (_gen.CurrentGame == _gen.GG_FOURTEEN_OUT)
                {
                    // Fourteen Out needs two cards whose rank values sum to 14, for example 6 and
                    // 8.
                    if (t.CustomRule == 1)
                    {
                        if (fc == null ||
                            tc == null ||
                            fc.GetRankValueAces1() + tc.GetRankValueAces1() != 14)
                        {
                            good = false;
                        }
                    }
                    else
                    {
                        good = false;
                    }
                }
                else
                {
                    good = false;
                }

                if (good)
                {
                    weight += t.CustomRuleWeight * customWeight;
                }
            }

            // Priority dominates: each step is worth 100, more than the usual rule bonuses of 20
            // each.
            if (good &&
                p.Priority != 0)
            {
                weight += p.Priority * 100;
            }

            if (good &&
                t.ExtraWeight != 0)
            {
                weight += t.ExtraWeight;
            }

            // A card taken from the bottom of its group onto another card earns the space award,
            // since its group is left empty.
            if (good &&
                tc != null &&
                t.AwardSpaces != 0 &&
                fromCardNum == 0)
            {
                weight += t.AwardSpaces * 20;
            }

            // Earns the reveal award when the card just below the moving card is face down.
            if (good &&
                fgroup != null &&
                fromCardNum > 0 &&
                t.AwardShowNewCard != 0 &&
                fgroup.GetCard(fromCardNum - 1)._faceUp == false)
            {
                weight += t.AwardShowNewCard * 20;
            }

            // A move that passes every rule but earns nothing is still refused, so a part needs
            // some weight, priority or extra weight to show arrows.
            if (weight == 0)
            {
                good = false;
            }

            if (good == false)
            {
                weight = 0;
            }

            return weight;
        }

        /// <summary>
        /// Runs each frame. Fades the current arrow in and out, switches to the next move when
        /// arrows are shown one at a time, cycles the hint text, and moves the tutorial to its
        /// no-moves stage once nothing can be played.
        /// </summary>
        public void Tick()
        {
            if (_moves.Count > 0)
            {
                // Recomputed each frame from the current move count, so timings speed up as the
                // list grows.
                double changeTimeMult = (53 - _moves.Count) / 53.0;

                // Waiting state: after the wait ends, the next switch is scheduled and fading in
                // starts.
                if (_arrowBlendDir == 99)
                {
                    if (_game.GetProgram()._currentTime >= _moveChangeTime)
                    {
                        _moveChangeTime =
                            _game.GetProgram()._currentTime +
                            (TP_ARROW_CHANGE_TIME * changeTimeMult);
                        _arrowBlendDir = 1;
                    }
                }
                else if (_arrowBlendDir != 0)
                {
                    if (_arrowBlendDir > 0)
                    {
                        // Rates are divided by the multiplier, so more moves fade faster. For
                        // example, at 60 frames per second with one move, fading in adds about 6 /
                        // 60 / 0.98, about 0.10, per frame, so it is done in about 10 frames.
                        _arrowBlend += (float)(
                            TP_ARROW_FADE_IN_RATE *
                            _game.GetProgram()._fpsInverse / changeTimeMult);

                        if (_arrowBlend >= 1)
                        {
                            _arrowBlend = 1;
                            _arrowBlendDir = 0;
                        }
                    }
                    else
                    {
                        _arrowBlend -= (float)(
                             TP_ARROW_FADE_OUT_RATE * 
                             _game.GetProgram()._fpsInverse / changeTimeMult);

                        if (_arrowBlend <= 0)
                        {
                            _arrowBlend = 0;
                            _arrowBlendDir = 0;
                        }
                    }
                }
                else if (_showArrowsTogether == false && 
                    _game.GetProgram()._currentTime >= _moveChangeTime &&
                    _moves.Count > 1)
                {
                    // A switch first fades the shown arrow out; once it is gone, the index moves
                    // on and wraps to 0 after the last move.
                    if (_arrowBlend > 0)
                    {
                        _arrowBlendDir = -1;
                    }
                    else
                    {
                        _curMove++;

                        if (_curMove >= _moves.Count)
                        {
                            _curMove = 0;
                        }

                        _moveChangeTime =
                            _game.GetProgram()._currentTime +
                            (TP_ARROW_CHANGE_WAIT * changeTimeMult);
                        _textNum = 0;
                        _textChangeTime =
                            _game.GetProgram()._currentTime + TP_TEXT_CHANGE_TIME;
                        // Waits TP_ARROW_CHANGE_WAIT, scaled, before the new arrow fades in, and
                        // restarts its text from the first line.
                        _arrowBlendDir = 99;
                    }
                }

                // Text moves 0 to 1 to 2 and back to 0, dropping to 0 early when the next slot has
                // no text. For example, a part with two texts shows 0, 1, 0, 1.
                if (_game.GetProgram()._currentTime >= _textChangeTime &&
                    _moves[_curMove].Tpp != null)
                {
                    if (_textNum < 2)
                    {
                        _textNum++;

                        if (_moves[_curMove].Tpp.Texts[_textNum].IsEmpty())
                        {
                            _textNum = 0;
                        }
                    }
                    else
                    {
                        _textNum = 0;
                    }

                    _textChangeTime =
                        _game.GetProgram()._currentTime + TP_TEXT_CHANGE_TIME;
                }
            }

            // Once the tutorial is in its play stage with no animation, no held card and no moves,
            // it ends with the play-over box. CalcAvailMoves may leave _moves empty when no card
            // can be picked up.
            if (_game.GetTutorials().Stage == Tutorials.TutStage.TutPlay &&
                _game.GetAnim().IsOn() == false &&
                _genCurrent.Selection.CardGroup._vars.NumCards == 0 &&
                _moves.Count == 0)
            {
                _game.GetTutorials().Stage = Tutorials.TutStage.TutPlayNoMoves;
                _game.GetTutorials().SetupBackBox(
                    Engine.Languages.LS("Tutorials_PlayOver"),
                    1, 1, Tutorials.TutBoxPos.Center, -1);
            }
        }

        /// <summary>
        /// Ends the tutorial play stage with the game-won box.
        /// </summary>
        public void GameOver()
        {
            _game.GetTutorials().Stage = Tutorials.TutStage.TutPlayNoMoves;
            _game.GetTutorials().SetupBackBox(
                Engine.Languages.LS("Tutorials_GameWon"),
                1, 1, Tutorials.TutBoxPos.Center, -1);
        }

        /// <summary>
        /// Draws the arrows and the hint box, or a no-more-plays box when there are no moves.
        /// Nothing is drawn while tutorials are off, a card is held, an animation runs, the game is
        /// over, a deal is awaited or the game is paused.
        /// </summary>
        public void Render()
        {
            if (_game.GetTutorials().AreOn() == false ||
                _genCurrent.Selection.CardGroup._vars.NumCards != 0 ||
                _game.GetAnim().IsOn() ||
                _genCurrent.GameOver ||
                _game.GetGameTime().AreWeWaitingForDeal() ||
                _game.GetGameTime().IsGamePaused())
            {
                return;
            }

            // The text below is centred at x 320, the middle of both the desktop box spanning 100
            // to 540 and the 640-wide mobile box.
            Engine.Dimension pointerBoxDimens =
                new Engine.Dimension(100, 450, 440, 30);

            float yPlus = 0;

            // Phones in landscape get a taller box, starting at 440 with height 40.
            if (Engine.Platform.IsMobile())
            {
                pointerBoxDimens = new Engine.Dimension(0, 450, 640, 30);
                yPlus = -2;

                if (Engine.Platform.IsPhone() &&
                    _game.GetProgram().IsOrientationLandscapeLeftOrLandscapeRight())
                {
                    pointerBoxDimens.Y = 440;
                    pointerBoxDimens.H = 40;
                }
            }

            if (_moves.Count > 0)
            {
                if (_curMove >= _moves.Count)
                {
                    Engine.Log.Error("Bad _curMove.");
                    _curMove = 0;
                }

                int start, end;

                // Together mode draws all moves; otherwise only the current one.
                if (_showArrowsTogether)
                {
                    start = 0;
                    end = _moves.Count - 1;
                }
                else
                {
                    start = _curMove;
                    end = _curMove;
                }

                // Blending is turned on once for all arrows and off again afterwards.
                _game.GetProgram()._graphics.EnableDefaultBlendingType();

                for (int a = start;
                     a <= end;
                     a++)
                {
                    RenderMoveArrow(a);
                }

                _game.GetProgram()._graphics.DisableBlending();

                if (start < 0 || start >= _moves.Count)
                {
                    Engine.Log.Error(
                        $"Bad start value {start} ({_moves.Count}).");
                    return;
                }

                // The text comes from the move at start: the current move, or the first move in
                // together mode, where _curMove stays 0.
                var move = _moves[start];

                if (move.Tpp != null)
                {
                    // Switches to 2D drawing when needed and remembers whether to switch back
                    // afterwards.
                    bool graphicsWasMode3D = _game.GetProgram()._graphics
                        .PrepareFor2DWithOrientationIfNeeded(true);

                    _game.GetProgram()._graphics.EnableDefaultBlendingType();
                    _game.GetTutorials().RenderBox(pointerBoxDimens, 1.0f);
                    _game.GetProgram()._graphics.DisableBlending();

                    // Empty text slots draw only the box.
                    if (move.Tpp.Texts[_textNum].HasContent())
                    {
                        _game.GetFont().PrepareForDrawingWithOrientation();

                        _game.GetFont().SetColour(1, 1, 1, TP_TEXT_BLEND);

                        _game.GetTutorials().SetFontScale(
                            move.Tpp.Texts[_textNum], pointerBoxDimens.W - 10);

                        // Text is centred vertically in the box; for example, on desktop at 450 +
                        // 30 / 2 = 465.
                        _game.GetFont().DrawStringAlign(
                            320, pointerBoxDimens.Y + pointerBoxDimens.H / 2
                            + yPlus, move.Tpp.Texts[_textNum],
                            false);

                        _game.GetFont().RestoreAfterDrawing();
                    }

                    if (graphicsWasMode3D)
                    {
                        _game.GetProgram()._graphics.RestoreAfter2D();
                    }
                }
            }
            else if (_moves.Count == 0)
            {
                // The no-moves box uses the same layout with a fixed token.
                bool graphicsWasMode3D = _game.GetProgram()._graphics
                    .PrepareFor2DWithOrientationIfNeeded(true);

                _game.GetProgram()._graphics.EnableDefaultBlendingType();
                _game.GetTutorials().RenderBox(pointerBoxDimens, 1.0f);
                _game.GetProgram()._graphics.DisableBlending();

                _game.GetFont().PrepareForDrawingWithOrientation();
                var ts = Engine.Languages.LS("Tutorials_NoMorePlaysAvailable");
                _game.GetFont().SetColour(1, 1, 1, TP_TEXT_BLEND);

                _game.GetTutorials().SetFontScale(ts, pointerBoxDimens.W - 10);

                _game.GetFont().DrawStringAlign(
                    320, pointerBoxDimens.Y + pointerBoxDimens.H / 2 +
                    yPlus,
                    ts, false);
                _game.GetFont().RestoreAfterDrawing();

                if (graphicsWasMode3D)
                {
                    _game.GetProgram()._graphics.RestoreAfter2D();
                }
            }
        }

        /// <summary>
        /// Fills a move's arrow data between two points. Arrows whose horizontal span is at least a
        /// card width and whose length allows at least 7 segments become a curved band stored in
        /// ArrowSegs; all others become a straight arrow drawn through ArrowMat.
        /// </summary>
        public void SetupArrow(
            in Microsoft.Xna.Framework.Vector3 startPos,
            in Microsoft.Xna.Framework.Vector3 endPos,
            ref TutMove tm)
        {
            // With the move list full, the move keeps its zero ArrowLen and RenderMoveArrow skips
            // it.
            if (_moves.Count >= TP_MAX_MOVES)
            {
                return;
            }

            if (tm == null)
            {
                return;
            }

            Microsoft.Xna.Framework.Vector3 arrowStart = startPos;

            // Arrows from cards lower in a group start a quarter card height further down.
            if (tm.FromCenterOfCard == false)
            {
                arrowStart.Y += _game.GetLoadCards().CardHeight / 4f;
            }

            Microsoft.Xna.Framework.Matrix
                rotMat = Microsoft.Xna.Framework.Matrix.CreateRotationZ(
                Engine.Math.GetAngleBetweenTwoPoints(
                    arrowStart.X, arrowStart.Y, endPos.X, endPos.Y));

            tm.ArrowLen = Engine.Math.GetLineLength2D(
                arrowStart.X, arrowStart.Y, endPos.X, endPos.Y);

            // Start and end in the same place give no direction; the move gets an identity matrix
            // and no segments.
            if (tm.ArrowLen <= 0)
            {
                tm.ArrowMat = Microsoft.Xna.Framework.Matrix.Identity;
                Engine.Log.Error("Start pos = end pos");
                tm.NumArrowSegs = 0;
                return;
            }

            // Build order: scale the unit quad to the arrow length and 3 units thick, shift it by
            // half the length so it starts at the origin, rotate it to the arrow angle, then move
            // it to the start point.
            var translateMat = (Microsoft.Xna.Framework.Matrix.CreateTranslation(
                tm.ArrowLen / 2, 0, 0));
            translateMat = (Microsoft.Xna.Framework.Matrix.Multiply(
                Microsoft.Xna.Framework.Matrix.CreateScale(
                tm.ArrowLen, 3, 1), translateMat));
            tm.ArrowMat = Microsoft.Xna.Framework.Matrix.CreateTranslation(arrowStart);
            tm.ArrowMat = Microsoft.Xna.Framework.Matrix.Multiply(rotMat, tm.ArrowMat);
            tm.ArrowMat = Microsoft.Xna.Framework.Matrix.Multiply(translateMat, tm.ArrowMat);

            float moveRatio = 1;
            // One segment per unit of length, capped so the centre points of all segments fit in
            // ArrowSegs. For example, a length of 200 gives 29 segments.
            tm.NumArrowSegs = (int)(tm.ArrowLen / moveRatio);

            if (tm.NumArrowSegs > TP_MAX_ARROW_SEGS - 1)
            {
                tm.NumArrowSegs = TP_MAX_ARROW_SEGS - 1;
            }

            int minSegs = 7;

            // Short arrows, or arrows mostly vertical, use the straight form.
            if (tm.NumArrowSegs < minSegs ||
                Engine.Math.Fabs(endPos.X - arrowStart.X) <
                _game.GetLoadCards().CardWidth)
            {
                tm.NumArrowSegs = 0;
            }

            if (tm.NumArrowSegs > 1)
            {
                float numArrowSegs2 = tm.NumArrowSegs - 1;

                float
                    lenX = endPos.X - arrowStart.X,
                    lenY = endPos.Y - arrowStart.Y;

                // Lays out segment count plus one points on the straight line from start to end,
                // adding a sine bulge of height 0.3 times the arrow length that peaks mid-way. For
                // example, a 100-long arrow bulges up to 30 units.
                for (int a = 0; a < tm.NumArrowSegs + 1; a++)
                {
                    float x = a / numArrowSegs2;
                    float y = a * (float)Math.PI / numArrowSegs2;
                    float TP_ARROW_X_MULT = TP_SINGLE_CARD_ARROW_X_MULT;
                    float maxY =
                        moveRatio * TP_ARROW_X_MULT * tm.ArrowLen;
                    float yPart = maxY * (float)System.Math.Sin(y);

                    tm.ArrowSegs[a].Points[0].X = lenX * x + arrowStart.X;
                    tm.ArrowSegs[a].Points[0].Y = lenY * x + arrowStart.Y + yPart;
                }

                // Half the thickness of the curved band.
                float sepY = GetArrowWidth(1);

                // Each centre point is replaced by two points pushed out either side,
                // perpendicular to the direction to the next point. The loop runs upward, so the
                // next point still holds its centre value when it is read; the last point keeps
                // its centre and is only read as a direction.
                for (int a = 0; a < tm.NumArrowSegs; a++)
                {
                    float
                        x1 = tm.ArrowSegs[a].Points[0].X,
                        y1 = tm.ArrowSegs[a].Points[0].Y,
                        x2 = tm.ArrowSegs[a + 1].Points[0].X,
                        y2 = tm.ArrowSegs[a + 1].Points[0].Y,
                        xd = x2 - x1,
                        yd = y2 - y1,
                        angle = Engine.Math.GetAngleFromDirection(xd, yd) +
                            (float)Math.PI / 2;

                    tm.ArrowSegs[a].Points[0].X = x1 +
                        sepY * (float)System.Math.Cos(angle);

                    tm.ArrowSegs[a].Points[0].Y = y1 +
                        sepY * (float)System.Math.Sin(angle);

                    tm.ArrowSegs[a].Points[1].X = x1 -
                        sepY * (float)System.Math.Cos(angle);

                    tm.ArrowSegs[a].Points[1].Y = y1 -
                        sepY * (float)System.Math.Sin(angle);
                }
            }
        }

        /// <summary>
        /// Width in screen units for arrows: 2 on phones in portrait, 3.4 on phones otherwise, 1 on
        /// tablets in portrait and 1.6 elsewhere, then multiplied by mult.
        /// </summary>
        float GetArrowWidth(float mult = 1)
        {
            float ss;

            if (Engine.Platform.IsPhone())
            {
                if (_game._program.IsOrientationPortraitOrPortraitUpsideDown())
                {
                    ss = 2;
                }
                else
                {
                    ss = 3.4f;
                }
            }
            else if (Engine.Platform.IsTablet() &&
                _game._program.IsOrientationPortraitOrPortraitUpsideDown())
            {
                ss = 1;
            }
            else
            {
                ss = 1.6f;
            }
            
            return ss * mult;
        }

        /// <summary>
        /// Draws one move's arrow, as textured quads along the curved band or as three stretched
        /// pieces of the straight arrow, faded by the shared blend factor.
        /// </summary>
        public void RenderMoveArrow(int moveNum)
        {
            if (moveNum < 0 || _moves.Count <= moveNum ||
                _moves[moveNum].ArrowLen <= 0)
            {
                return;
            }

            var tm = _moves[moveNum];

            // Half alpha at full fade, cut to three quarters of that when eight or more arrows are
            // shown together.
            float maxAlpha = TP_ARROW_BLEND;

            if (_showArrowsTogether && _moves.Count >= 8)
            {
                maxAlpha *= 3 / 4f;
            }

            Engine.ColourRGBA ca;
            // Together mode cycles four colours by move index so neighbouring arrows are told
            // apart; single mode uses white.
            if (_showArrowsTogether)
            {
                var colours = new Engine.ColourRGB[]
                {
                    Engine.Colour.BlueA,
                    Engine.Colour.YellowA,
                    Engine.Colour.GreenA,
                    Engine.Colour.WineA
                };
                int colourIndex = moveNum % 4;
                ca = new Engine.ColourRGBA(colours[colourIndex]);
            }
            else
            {
                var w = Engine.Colour.White;
                ca = new Engine.ColourRGBA(w);
            }

            ca.A = _arrowBlend * maxAlpha;

            // Quads run from segment 0 to segment count minus 2, each joining the edge points of a
            // segment and the next.
            if (tm.NumArrowSegs > 1)
            {
                var c = Engine.ColourRGBAExtensions.ToColor(ca);

                _game.GetProgram()._graphics.SetTransformMatrixIdentity();

                for (int a = 0; a < tm.NumArrowSegs - 1; a++)
                {
                    var texture = new Engine.Texture.CornersInfo
                    {
                        Pos = new Microsoft.Xna.Framework.Vector3[]
                        {
                            new Microsoft.Xna.Framework.Vector3(
                                tm.ArrowSegs[a].Points[0].X,
                                tm.ArrowSegs[a].Points[0].Y, 0),
                            new Microsoft.Xna.Framework.Vector3(
                                tm.ArrowSegs[a].Points[1].X,
                                tm.ArrowSegs[a].Points[1].Y, 0),
                            new Microsoft.Xna.Framework.Vector3(
                                tm.ArrowSegs[a + 1].Points[0].X,
                                tm.ArrowSegs[a + 1].Points[0].Y, 0),
                            new Microsoft.Xna.Framework.Vector3(
                                tm.ArrowSegs[a + 1].Points[1].X,
                                tm.ArrowSegs[a + 1].Points[1].Y, 0)
                        },
                        TCs = new Microsoft.Xna.Framework.Vector2[]
                        {
                            new Microsoft.Xna.Framework.Vector2(0.125f, 0.5f),
                            new Microsoft.Xna.Framework.Vector2(0.125f, 0.75f),
                            new Microsoft.Xna.Framework.Vector2(0.25f, 0.5f),
                            new Microsoft.Xna.Framework.Vector2(0.25f, 0.75f)
                        },
                        Color = c
                    };
                    // First quad uses texture region 0 to 1/8, last quad 1/4 to 1/2, and the
                    // others 1/8 to 1/4, giving the tail, head and body of the arrow.
                    Engine.Texture.CornersInfo texture2 = texture;
                    if (a == 0)
                    {
                        texture2.TCs[0].X = 0;
                        texture2.TCs[1].X = 0;
                        texture2.TCs[2].X = 0.125f;
                        texture2.TCs[3].X = 0.125f;
                    }
                    else if (a == tm.NumArrowSegs - 2)
                    {
                        texture2.TCs[0].X = 0.25f;
                        texture2.TCs[1].X = 0.25f;
                        texture2.TCs[2].X = 0.5f;
                        texture2.TCs[3].X = 0.5f;
                    }

                    _game.GetTutorials().Tex.DrawSpecifyingCorners(texture2);
                }

                return;
            }

            // In the unit space of ArrowMat, tail and head each take 3 units and the body the
            // rest. For example, at length 100 the pieces are 0.03, 0.94 and 0.03 wide, starting
            // at -0.5, -0.47 and 0.47.
            float arrowEndIn = 3;
            float capLen = 3;
            float totalCapLen = arrowEndIn + arrowEndIn;
            float arrowInnerLen = tm.ArrowLen - totalCapLen;
            float arrowLen1 = arrowEndIn / tm.ArrowLen;
            float arrowLen2 = arrowInnerLen / tm.ArrowLen;
            float arrowLen3 = capLen / tm.ArrowLen;
            float a1Pos = -1 / 2.0f;
            float a2Pos = a1Pos + arrowLen1;
            float a3Pos = a2Pos + arrowLen2;

            _game.GetProgram()._graphics.SetTransformMatrix(ref tm.ArrowMat);
            _game.GetTutorials().Tex.SetColour(ca);

            float arrowHeight = GetArrowWidth(0.625f);
            float halfArrowHeight = arrowHeight / 2;

            _game.GetTutorials().Tex.SetPositionPure(
                a1Pos, -halfArrowHeight, arrowLen1, arrowHeight);
            _game.GetTutorials().Tex.DrawPartPure(0, 0.5f, 1 / 8f, 0.75f, false);

            // Arrows shorter than 6 units get no body piece.
            if (arrowLen2 > 0)
            {
                _game.GetTutorials().Tex.SetPositionPure(
                    a2Pos, -halfArrowHeight, arrowLen2, arrowHeight);
                _game.GetTutorials().Tex.DrawPartPure(1 / 8f, 0.5f, 1 / 8f * 2,
                    0.75f, false);
            }

            _game.GetTutorials().Tex.SetPositionPure(
                a3Pos, -halfArrowHeight, arrowLen3, arrowHeight);

            //Minus small amount to ensure not looking at next along as well.
            _game.GetTutorials().Tex.DrawPartPure(
                1 / 8f * 2f, 0.5f, 1 / 8f * 4 - 0.001f, 0.75f, false);

            _game.GetTutorials().Tex.RestoreTexCoordinates();
        }

        /// <summary>
        /// After the current game state changes, the cached card references go stale; each move's
        /// cards are fetched again from their stored group and card indices. Moves without a card
        /// reference are left alone.
        /// </summary>
        public void UpdatePointersOnGenCurrentChange()
        {
            if (IsOn() == false)
            {
                return;
            }

            for (int a = 0; a < _moves.Count; a++)
            {
                var m = _moves[a];

                if (m.FromGroup != null && m.FromCard != null)
                {
                    if (m.FromGroup != null &&
                        m.FromCardNum >= 0 &&
                        m.FromCardNum < m.FromGroup._vars.MaxCards)
                    {
                        m.FromCard = m.FromGroup.GetCard(m.FromCardNum, true);
                    }
                    else
                    {
                        Engine.Log.Error("From card error [" + a + "]");
                        m.FromCard = null;
                    }
                }

                if (m.ToGroup != null && m.ToCard != null)
                {
                    if (m.ToGroup != null &&
                        m.ToCardNum >= 0 &&
                        m.ToCardNum < m.ToGroup._vars.MaxCards)
                    {
                        m.ToCard = m.ToGroup.GetCard(m.ToCardNum, true);
                    }
                    else
                    {
                        Engine.Log.Error("From card error [" + a + "]");
                        m.ToCard = null;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the moves and gives every game an empty part set, so the next Setup starts from
        /// nothing.
        /// </summary>
        public void Exit()
        {
            _moves.Clear();
            _curMove = 0;
            InitGamePlaysArray();
        }

        /// <summary>
        /// Loads a game's parts from its JSON .tut file and passes each one to SetPlayPart. Returns
        /// false without adding any part when the file is missing, has another version or has no
        /// part list.
        /// </summary>
        private bool LoadPlayPartsFromFile(GenClass.GameCode gameCode)
        {
            var data = Engine.File.ReadJsonFromFile<TutPlayFileData>(
                GetPlayDataFileNameForGame(gameCode),
                    true);

            if (data == null)
            {
                Engine.Log.Error("Could not load file: " + gameCode);
                return false;
            }

            if (data.Version != FILE_DATA_VERSION)
            {
                Engine.Log.Error("Unexpected version " + data.Version + 
                    " in file: " + gameCode);
                return false;
            }

            if (data.Parts == null)
            {
                Engine.Log.Error("Bad data in file: " + gameCode);
                return false;
            }

            // Place names are parsed by enum name; a name that fails to parse leaves the enum's
            // default value.
            foreach (TutPlayFileData.PlayPartData ppd in data.Parts)
            {
                Enum.TryParse(ppd.From, out GenClass.GenPlace from);
                Enum.TryParse(ppd.To, out GenClass.GenPlace to);

                // The target is always passed with a value, so AddArrows treats a file part as
                // having no target only when it is GenPlace.None.
                SetPlayPart(
                    ppd.Token1,
                    ppd.Token2,
                    ppd.Token3,
                    from,
                    to,
                    ppd.Priority,
                    ppd.Details);
            }

            // Only the value 1 turns on together mode.
            _showArrowsTogether = data.ArrowsTogether == 1;

            return true;
        }      

        /// <summary>
        /// Builds the path from the platform's assets folder, for example
        /// &lt;assets&gt;/Solitaire/Tutorials/ACCO.tut for GameCode.ACCO.
        /// </summary>
        private string GetPlayDataFileNameForGame(GenClass.GameCode gameCode)
        {
            string assetsFolderName = Engine.Platform.AssetsFolderName;

            string gameFolderName = "Solitaire";

            string folder = assetsFolderName + "/" + gameFolderName + "/Tutorials/";

            return folder + gameCode + ".tut";
        }

        /// <summary>
        /// Rule set for one play part, read mainly by CalcMoveWeight. Its constructor sets the
        /// sbyte and float rules; the flags and game-code lists start off and can be set by code or
        /// by the JSON data.
        /// </summary>
        [ObfuscationAttribute]
        public struct TutPlayPartType
        {
            /// <summary>
            /// SameSuit, SameColour and SameRank use 2 to require, -2 to forbid and 1 or -1 to
            /// reward. OneOnly 2 limits sources to top cards. ToMustBeEmpty uses 1 for an empty
            /// target, -1 for a card and -2 for a card or a correctly ranked space.
            /// ClickOnEmptyDeck and CustomRule select special handling in AddArrows and
            /// CalcMoveWeight.
            /// </summary>
            public sbyte
                OneOnly,
                SameSuit,
                SameColour,
                SameRank,
                RankHigher, //Can be 3 which means either 1 or -1.
                ToMustBeEmpty,
                ToCardNeedsRankDummy,
                ToSpaceNeedsRank,
                AnyCardInGroup,
                AwardShowNewCard,
                AwardSpaces,
                ClickOnEmptyDeck,
                CustomRule;
            /// <summary>
            /// Weights are multiplied by 20 when their rule matches, except CustomRuleWeight and
            /// ExtraWeight, which are added as they are.
            /// </summary>
            public float
                OneOnlyWeight,
                SameSuitWeight,
                SameColourWeight,
                SameRankWeight,
                RankHigherWeight,
                CustomRuleWeight,
                ExtraWeight;
            /// <summary>
            /// When present, ShouldProcessPlayPart compares these with the current game code as a
            /// string.
            /// </summary>
            public string[]
                OnlyForGameCodes,
                NotForGameCodes;
            /// <summary>
            /// AllowMoveFromSpaceToSpace lifts the bottom-card-to-space refusal;
            /// OnlyIfCVarPostitive limits empty-deck clicks; InSequenceAlso skips the
            /// already-in-sequence test; MustHaveEmptyTableau needs an empty tableau;
            /// CheckAllFromCards keeps the full source range.
            /// </summary>
            public bool
                RanksAreWrapped,
                AllowMoveFromSpaceToSpace,
                OnlyIfCVarPostitive,
                InSequenceAlso,
                MustHaveEmptyTableau,
                CheckAllFromCards;      

            public TutPlayPartType(

                sbyte oneOnly,
                float oneOnlyWeight,
                sbyte sameSuit,
                float sameSuitWeight,
                sbyte sameColour,
                float sameColourWeight,
                sbyte sameRank,
                float sameRankWeight,
                sbyte rankHigher,
                sbyte ranksAreWrapped,
                float rankHigherWeight,
                sbyte toMustBeEmpty,
                sbyte toCardNeedsRankDummy,
                sbyte toSpaceNeedsRank,
                sbyte anyCardInGroup,
                sbyte awardShowNewCard,
                sbyte awardSpaces,
                sbyte clickOnEmptyDeck,
                sbyte customRule,
                float customRuleWeight,
                float extraWeight)
            {
                OneOnly = oneOnly;
                OneOnlyWeight = oneOnlyWeight;
                SameSuit = sameSuit;
                SameSuitWeight = sameSuitWeight;
                SameColour = sameColour;
                SameColourWeight = sameColourWeight;
                SameRank = sameRank;
                SameRankWeight = sameRankWeight;
                RankHigher = rankHigher;
                // Any positive value turns wrapping on.
                RanksAreWrapped = ranksAreWrapped > 0;
                RankHigherWeight = rankHigherWeight;
                ToMustBeEmpty = toMustBeEmpty;
                ToCardNeedsRankDummy = toCardNeedsRankDummy;
                ToSpaceNeedsRank = toSpaceNeedsRank;
                AnyCardInGroup = anyCardInGroup;
                AwardShowNewCard = awardShowNewCard;
                AwardSpaces = awardSpaces;
                ClickOnEmptyDeck = clickOnEmptyDeck;
                CustomRule = customRule;
                CustomRuleWeight = customRuleWeight;
                ExtraWeight = extraWeight;

                // Constructed presets always start with these off; only JSON data or code after
                // construction can set them.
                OnlyIfCVarPostitive = false;
                InSequenceAlso = false;
                MustHaveEmptyTableau = false;
                CheckAllFromCards = false;
                OnlyForGameCodes = null;
                NotForGameCodes = null;
                AllowMoveFromSpaceToSpace = false;
            }
        }

        /// <summary>
        /// One stored play: where cards come from, where they go (null for click-only parts), a
        /// priority worth 100 weight per step, the rule set and up to three hint texts.
        /// </summary>
        [ObfuscationAttribute]
        public class TutPlayPart
        {
            public GenClass.GenPlace FromWhere;
            public GenClass.GenPlace? ToWhere;
            public sbyte Priority;
            public TutPlayPartType Type;
            /// <summary>
            /// Null in any slot whose token was missing or gave no text.
            /// </summary>
            public Engine.TextContainer[] Texts = new Engine.TextContainer[3];
        }

        /// <summary>
        /// Play parts of one game, in the order they were added.
        /// </summary>
        public class TutPlaySet
        {
            public System.Collections.Generic.List<TutPlayPart> Parts;

            public TutPlaySet()
            {
                Parts = new System.Collections.Generic.List<TutPlayPart>();
            }
        }

        /// <summary>
        /// JSON layout of a .tut file; Version must equal FILE_DATA_VERSION.
        /// </summary>
        [System.Reflection.ObfuscationAttribute]
        private class TutPlayFileData
        {
            public int Version;
            /// <summary>
            /// 1 turns on showing all arrows together.
            /// </summary>
            public sbyte ArrowsTogether;
            public PlayPartData[] Parts;

            public class PlayPartData
            {
                public string Token1;
                public string Token2;
                public string Token3;
                public string From;
                public string To;
                public sbyte Priority;
                /// <summary>
                /// The rule set is read straight from the JSON, including the flags the constructor
                /// sets to off.
                /// </summary>
                public TutPlayPartType Details;
            }
        }
    }
}
