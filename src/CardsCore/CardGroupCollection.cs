using System;
using System.Collections.Generic;

namespace CardsCore
{
    #region CardGroupCollection

    /// <summary>
    /// Yet another helper card structure.
    /// A resizeable collection of independent CardGroups.
    /// </summary>
    public class CardGroupCollection
    {
        /// <summary>
        /// From constructor.
        /// </summary>
        private Cards _cardsClass;

        /// <summary>
        /// The CardGroups.
        /// </summary>
        internal CardGroup[] _cardsGroups;

        #region Constructor

        /// <summary>
        /// Constructor. Starts it.
        /// </summary>
        /// <param name="cardsP">The Cards class reference link.</param>
        /// <param name="numGroups">The number of groups. If 0, no group exists yet.</param>
        public CardGroupCollection(Cards cardsP = null, int numGroups = 0)
        {
            _cardsClass = cardsP;
            // A negative count becomes 0. The Cards reference must be set before this call,
            // because every new group is built with it.
            SetNumGroups(numGroups >= 0 ? numGroups : 0);
        }

        #endregion Constructor

        /// <summary>
        /// Sets all the groups Cards reference to the new one.
        /// </summary>
        /// <param name="cardsP">The new Cards reference.</param>
        public void UpdateCardsClass(Cards cardsP)
        {
            _cardsClass = cardsP;
            // The new reference is passed to every existing group. Groups created later by
            // SetNumGroups or Resize get it from _cardsClass.
            foreach (CardGroup cardGroup in _cardsGroups)
                cardGroup.SetCards(_cardsClass);
        }

        #region Groups

        /// <summary>
        /// Changes the number of groups. You normally won't use this function, since Resize().
        /// </summary>
        public void SetNumGroups(int numGroups)
        {
            // Every group is replaced by a new empty one, and cards in the old groups are not
            // freed. Resize keeps existing groups instead.
            _cardsGroups = new CardGroup[numGroups >= 0 ? numGroups : 0];
            for (int i = 0; i < _cardsGroups.Length; i++)
                _cardsGroups[i] = new CardGroup(_cardsClass, this);
        }

        /// <summary>
        /// Gets the number of CardGroup groups in this collection.
        /// </summary>
        public int Length
        {
            get { return _cardsGroups.Length; }
        }

        public CardGroup this[int i]
        {
            get { return _cardsGroups[i]; }
            set { _cardsGroups[i] = value; }
        }

        /// <summary>
        /// Gets the <i>i</i> CardGroup if exists, or null otherwise.
        /// </summary>
        public CardGroup ElementAtIfExists(int i)
        {
            // Out-of-range indexes give null here, while the indexer below throws on them.
            return i >= 0 && i < _cardsGroups.Length ? _cardsGroups[i] : null;
        }

        /// <summary>
        /// Resize the group adding new groups, or removing groups.
        /// If adding a new group, it creates it empty. If removing a group, the group is just removed.
        /// </summary>
        public void Resize(int numGroups)
        {
            // Same size means no change, and existing groups keep their contents.
            if (numGroups == _cardsGroups.Length)
                return;
            int previousNumGroups = _cardsGroups.Length;
            // Shrinking drops the groups past the new length without exiting them, so their cards
            // are not freed here. A negative size becomes 0.
            Array.Resize(ref _cardsGroups, numGroups >= 0 ? numGroups : 0);
            // Only slots added by growing are filled, each with a new empty group. Groups that
            // already existed keep their cards.
            if (_cardsGroups.Length > previousNumGroups)
                for (int i = previousNumGroups; i < _cardsGroups.Length; i++)
                    _cardsGroups[i] = new CardGroup(_cardsClass, this);
        }

        /// <summary>
        /// Exits (freeing the groups) all groups, but the number of groups are kept (all set to empty groups).
        /// </summary>
        public void ExitAllGroups()
        {
            foreach (CardGroup cardGroup in _cardsGroups)
                cardGroup.Exit();
        }

        /// <summary>
        /// Resizes the number of groups and then exits all the groups.
        /// See Resize() and ExitAllGroups().
        /// </summary>
        public void ResizeAndExitAllGroups(int numGroups)
        {
            // Resizing comes first, so groups added by growing are also exited. The result is
            // exactly numGroups groups, all empty.
            Resize(numGroups);
            ExitAllGroups();
        }

        #endregion Groups

        /// <summary>
        /// Frees up this collection, freeing all cards and setting to 0 groups.
        /// </summary>
        public void Exit()
        {
            ExitAllGroups();
            // The groups are exited before the array is dropped, so their cards are freed rather
            // than just discarded.
            _cardsGroups = new CardGroup[0];
        }
    }
    
    #endregion CardGroupCollection

    #region CardGroupFixedCollection
    
    /// <summary>
    /// Yet another helper card structure.
    /// A fixed collection of independent CardGroups.
    /// You create it with N cardgroups (max). You then set how many groups you are using.
    /// That way, N is fixed in memory, helping management (for example, you can copy cards between two CardGroupFixedCollections with the same max).
    /// </summary>
    public class CardGroupFixedCollection : System.Collections.Generic.IEnumerable<CardGroup>, System.Collections.IEnumerable
    {
        /// <summary>
        /// From constructor.
        /// </summary>
        private Cards _cardsClass;

        /// <summary>
        /// The CardGroups.
        /// </summary>
        internal readonly CardGroup[] _cardsGroups;

        /// <summary>
        /// From constructor. The maximum (fixed) number of CardGroups.
        /// </summary>
        public readonly int _maxGroups;

        /// <summary>
        /// The number of CardGroups being used (read write method below).
        /// </summary>
        public int _numGroups;

        #region Constructor

        /// <summary>
        /// Constructor. Starts it.
        /// </summary>
        /// <param name="maxGroups">The maximum (fixed) number of CardGroups.</param>
        /// <param name="cardsP">The Cards class reference link.</param>
        public CardGroupFixedCollection(int maxGroups, Cards cardsP = null)
        {
            // At least one group is always allocated. A value below 1 is logged and raised to 1,
            // so _maxGroups is never 0 after construction.
            if (maxGroups < 1)
            {
                Engine.Log.ErrorBadParameters();
                maxGroups = 1;
            }

            _cardsClass = cardsP;
            _maxGroups = maxGroups;
            _cardsGroups = new CardGroup[_maxGroups];
            // Every slot is filled at construction, so later code can index any group up to
            // MaxGroups without a null check.
            for (int i = 0; i < _cardsGroups.Length; i++)
                _cardsGroups[i] = new CardGroup(_cardsClass, this);
            _numGroups = 0;
        }

        #endregion Constructor

        /// <summary>
        /// Sets all the groups Cards reference to the new one.
        /// </summary>
        /// <param name="cardsP">The new Cards reference.</param>
        public void UpdateCardsClass(Cards cardsP)
        {
            _cardsClass = cardsP;
            foreach (CardGroup cardGroup in _cardsGroups)
                cardGroup.SetCards(_cardsClass);
        }

        #region Groups

        /// <summary>
        /// Gets the number of CardGroup groups in this collection that are being used.
        /// </summary>
        public int NumGroups
        {
            get { return _numGroups; }
        }

        /// <summary>
        /// Gets the maximum (fixed) number of CardGroup groups in this collection.
        /// </summary>
        public int MaxGroups
        {
            get { return _maxGroups; }
        }

        /// <summary>
        /// Changes the number of groups.
        /// </summary>
        public void SetNumGroups(int numGroups)
        {
            // An out-of-range value is logged and ignored, and the previous count stays. NumGroups
            // is always between 0 and MaxGroups.
            if (numGroups < 0 || numGroups > _maxGroups)
            {
                Engine.Log.ErrorBadParameters();
                return;
            }
            _numGroups = numGroups;
        }

        public CardGroup this[int i]
        {
            get
            {
                // The range check uses MaxGroups, not NumGroups, so any allocated group can be
                // read or replaced, including ones not in use. A bad index is logged and gives
                // null rather than throwing.
                if (i < 0 || i >= _maxGroups)
                {
                    Engine.Log.Error("Bad index: " + i + " (" + _maxGroups + ").");
                    return null;
                }
                return _cardsGroups[i];
            }
            set
            {
                if (i < 0 || i >= _maxGroups)
                {
                    Engine.Log.Error("Bad index: " + i + " (" + _maxGroups + ").");
                    return;
                }
                _cardsGroups[i] = value;
            }
        }

        /// <summary>
        /// IEnumerable.
        /// </summary>
        public System.Collections.Generic.IEnumerator<CardGroup> GetEnumerator()
        {
            // Only the groups in use are enumerated. Groups from NumGroups up to MaxGroups still
            // exist and may hold cards, but they are skipped here.
            for (int i = 0; i < _numGroups; i++)
                yield return _cardsGroups[i];
        }

        /// <summary>
        /// IEnumerable.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion Groups

        #region Manage

        /// <summary>
        /// Copy from another group fix collection. Numbers must match.
        /// </summary>
        /// <param name="coll">The collection to copy from.</param>
        /// <param name="onlyExistingGroups">If false, it just copies all the groups (ignoring NumGroups).
        /// If true, copies the other NumGroups groups and, for the empty new groups in this collection, copies the difference
        /// in a lazy way: if other non-used group has zero cards and this group has the same amount of cards and max cards allocated
        /// in the group as that other group, no copying processing is needed. Group 2 of Spider Solitaire can have up to 45
        /// cards but in a game starts with maintained NumGroups equal to just 6, so this way makes it happen quickly.</param>
        public bool CopyFromOtherCollection(CardGroupFixedCollection coll, bool onlyExistingGroups, bool copyNameAlso = true, bool copyCardsPosAlso = true, bool copyCardsZrotAndAlignMultsAlso = true, bool copyToMaxCards = true)
        {
            if (coll == null)
            {
                Engine.Log.Error("No coll.");
                return false;
            }
            // Groups are matched by index over the whole fixed array, so both collections need the
            // same MaxGroups. Otherwise one array would be read out of range.
            if (coll.MaxGroups != MaxGroups)
            {
                Engine.Log.Error("We have " + MaxGroups + " max groups, not " + coll.MaxGroups + ".");
                return false;
            }

            // Nothing in use on either side, so there is nothing to copy and the unused groups are
            // left as they are.
            if (onlyExistingGroups == true && NumGroups == 0 && coll.NumGroups == 0)
                return true;

            if (onlyExistingGroups == true)
            {
                // NumGroups must match the source before the loop below, because the loop bound
                // and the split with the lazy pass after it both come from NumGroups.
                SetNumGroups(coll.NumGroups);
                for (int i = 0; i < NumGroups; i++)
                    _cardsGroups[i].CopyFromOtherCardGroup(coll._cardsGroups[i], copyNameAlso, copyCardsPosAlso, copyCardsZrotAndAlignMultsAlso, copyToMaxCards);
                // Groups past NumGroups are copied only when they could differ. When the source
                // group has no cards and this group has the same card count and MaxCards, the copy
                // is skipped, so a large unused group costs nothing. For example, MaxGroups 10
                // with NumGroups 6 checks the last 4 groups and copies only those that differ.
                for (int i = NumGroups; i < MaxGroups; i++)
                    if (coll._cardsGroups[i]._vars.NumCards > 0 || coll._cardsGroups[i]._vars.NumCards != _cardsGroups[i]._vars.NumCards || coll._cardsGroups[i]._vars.MaxCards != _cardsGroups[i]._vars.MaxCards)
                        _cardsGroups[i].CopyFromOtherCardGroup(coll._cardsGroups[i], copyNameAlso, copyCardsPosAlso, copyCardsZrotAndAlignMultsAlso, copyToMaxCards);
            }
            else
                for (int i = 0; i < MaxGroups; i++)
                    _cardsGroups[i].CopyFromOtherCardGroup(coll._cardsGroups[i], copyNameAlso, copyCardsPosAlso, copyCardsZrotAndAlignMultsAlso, copyToMaxCards);

            // The full copy leaves NumGroups untouched until here, so both paths end with the
            // source's count of groups in use.
            SetNumGroups(coll.NumGroups);

            return true;
        }

        /// <summary>
        /// Returns all the cards to the shuffle card deck. Useful for example to prepare new games.
        /// </summary>
        public void FreeAllCards()
        {
            // This reaches every allocated group, not only those in use, so cards left in unused
            // groups also go back to the deck.
            foreach (CardGroup cardGroup in _cardsGroups)
                cardGroup.FreeAllCards();
        }

        /// <summary>
        /// Frees up this collection.
        /// </summary>
        public void Exit()
        {
            // Every group is exited but the array keeps its size. Only the in-use count drops to
            // 0.
            foreach (CardGroup cardGroup in _cardsGroups)
                cardGroup.Exit();
            _numGroups = 0;
        }

        #endregion Manage

        public override string ToString()
        {
            return _maxGroups == 0 ? "Empty" : _numGroups + " of " + _maxGroups;
        }
    }

    #endregion CardGroupFixedCollection
}
