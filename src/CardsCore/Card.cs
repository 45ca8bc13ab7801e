using System;
using System.Reflection;

using ProtoBuf;

using Engine;
using Math = System.Math;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CardsCore {
    [Obfuscation (ApplyToMembers = false)]
    public class Card {
        internal Cards _cardsClass;  //link to main card class.

        //Parent, to be organised from outside. CardGroup.
        public CardGroup _parent;

        Vector3 _actualPosRet;

        //Other variables:
        public Cards.Suit _suit;   //set.
        public Cards.Rank _rank;   //set
        public sbyte _deckNum;   //card deck number val, if hidden, dumped or whatever, 0...

        public bool _faceUp;
        public bool _renderBothSides;

        public Vector3 _origPos,   //set to unchanged original pos
                    _fixedPos,    //position that doesn't get affected by true X/Y/Z changes to parent
                    _savePos;    //set to orig. save pos             
        public Vector3 _origRot,    //set to unchanged original rot.
                    _rot,         //rot that has been adjusted by true X/Y/Z rots of parent
                    _saveRot;    //set to orig save rot.
        public bool _hasScale;
        public Vector3 _scale;
        public float _xGapMult; //can only be between 0...1...inf, 1 = no spread adjustment/gap.
        public float _yGapMult; //the Y must be adjusted automatically based on its parent
        public Vector2 _spreadRandomAdjust;
        public float _zAngleRandomAdjust;
        public Vector2 _extraSpacing;
        public short _faceTexModNum;
        public bool _hide;
        public bool _selected;
        public sbyte _rotateType;
        public int _userData1;
        public int _userData2;
        public Matrix _matrix;




        //This will copy all values in the other card, 
        //and to be used for things like state saving, dump/hiding and so
        //on.  It'll copy current settings and references 
        //from the other card, and not change the original.
        //IMPORTANT:  Will set parent of this card as well! set to true or false.
        public void CopyFromOtherCard(in Card c, bool copyParentAlso = false, bool copyPosAlso = true, bool copyZrotAndAlignMults = true) {

            //Temps:
            _actualPosRet = c._actualPosRet;


            //Set:
            _suit = c._suit;
            _rank = c._rank;
            _deckNum = c._deckNum;
            _faceUp = c._faceUp;
            _renderBothSides = c._renderBothSides;


            if (copyPosAlso) {
                _origPos = c._origPos;
                _fixedPos = c._fixedPos;
                _savePos = c._savePos;
            }


            // Rotations and gap multipliers are copied if either flag is set, so turning off only
            // copyPosAlso still copies them.
            if (copyPosAlso | copyZrotAndAlignMults) {
                _origRot = c._origRot;
                _rot = c._rot;
                _saveRot = c._saveRot;
                _xGapMult = c._xGapMult;
                _yGapMult = c._yGapMult;
            }


            if (copyZrotAndAlignMults) {
                _spreadRandomAdjust = c._spreadRandomAdjust;
                _zAngleRandomAdjust = c._zAngleRandomAdjust;
            }


            _hasScale = c._hasScale;
            _scale = c._scale;
            _extraSpacing = c._extraSpacing;

            _faceTexModNum = c._faceTexModNum;
            _hide = c._hide;    //Stays unchanged for both.
            _selected = c._selected;
            _rotateType = c._rotateType;

            _userData1 = c._userData1;
            _userData2 = c._userData2;

            // The stored matrix is only reused when positions and layout offsets were all copied;
            // otherwise it is rebuilt from this card's mixed values.
            if (copyPosAlso & copyZrotAndAlignMults) {
                _matrix = c._matrix;
            }
            else {
                //OK to do this every time.
                UpdateMatrix();
            }

            if (copyParentAlso) {
                _parent = c._parent;
            }
        }


        public void SetCardsClass(Cards cardsP) {
            _cardsClass = cardsP;
        }


        public bool HasCardsClass() {
            return _cardsClass == null ? false : true;
        }


        #region      //parent, facings, trackings...
        //Operations... functions:
        public CardGroup GetParent() {
            return _parent;
        }


        public bool GetFaceUp() {
            return _faceUp;
        }


        public void SetFaceUp(bool faceUp = true) {
            _faceUp = faceUp;
            UpdateMatrix();
        }


        public bool IsFaceUp() {
            return _faceUp;
        }


        public bool IsFaceDown() {
            return !_faceUp;
        }


        public void TurnFaceUp() {
            _faceUp = true;
            UpdateMatrix();
        }


        public void TurnFaceDown() {
            _faceUp = false;
            UpdateMatrix();
        }
        #endregion



        #region   //card values:
        public Cards.Suit GetSuit() {
            return _suit;
        }


        public Cards.Rank GetRank() {
            return _rank;
        }


        //This function assumes Aces = Lows and Courts are 10s.
        public Cards.Rank GetRankAcesLowCourtsTen() {
            // High aces become low aces, and every rank from Ten upward becomes Ten; this relies
            // on the court ranks having values above Ten.
            if (_rank == Cards.Rank.AceHigh)
                return Cards.Rank.AceLow;
            // Compares numeric rank values, so any rank enum value placed after Ten would also map
            // to Ten.
            if ((int)_rank >= (int)Cards.Rank.Ten)
                return Cards.Rank.Ten;
            return _rank;
        }


        public Cards.SuitColour GetSuitColour() {
            switch (_suit) {
                case Cards.Suit.Hearts:
                case Cards.Suit.Diamonds:
                    return Cards.SuitColour.Red;
                case Cards.Suit.Spades:
                case Cards.Suit.Clubs:
                    return Cards.SuitColour.Black;
                default:
                    return Cards.SuitColour.Unset;
            }
        }


        public int GetRankAsInt() {
            return (int)_rank;
        }


        public int GetSuitAsInt() {
            return (int)_suit;
        }


        public sbyte GetDeckNum() {
            return _deckNum;
        }


        public void SetDeckNum(sbyte deckNum) {
            _deckNum = deckNum;
        }


        public void Select(bool select = true) {
            _selected = select;
        }


        public void Deselect() {
            _selected = false;
        }


        public bool IsSelected() {
            return _selected;
        }


        //Store any data in card Note functions here - useful for storing
        //bits and pieces about card, and updating other related systems
        //with information that is in the cards and stays with the cards
        //even after - such as field totals, or available card moves, 
        //and more.
        public void SetUserData1(int data) {
            _userData1 = data;
        }


        public void SetUserData2(int data) {
            _userData2 = data;
        }


        public int GetUserData1() {
            return _userData1;
        }


        public int GetUserData2() {
            return _userData2;
        }
        #endregion



        public override string ToString() {
            var suitStr = GetDisplayString();
            // "+" marks a face-up card and "-" a face-down one, after the rank and suit letters.
            return suitStr + (_faceUp ? "+" : "-");
        }



        #region   //card creation, variable inits, etc.
        //Constructors: 
        public Card() {
            //All in reset.
            _cardsClass = null;
            Reset();
        }


        //Copy card from parent:
        public Card(Cards cardsP) {
            _cardsClass = cardsP;
            Reset();
        }


        public Card(Cards cardsP, bool faceUp, Cards.Suit suit, Cards.Rank rank, 
            sbyte deckNum) {   

            //Store self for on-the-fly calcs.
            _cardsClass = cardsP;

            //Dump info first.
            Reset();

            //Do the rest of the initing, setup.
            Init(cardsP, faceUp, suit, rank, deckNum, 0.0f, 0.0f, 0.0f);
        }


        public Card(Cards.Suit suit, Cards.Rank rank, sbyte deckNum = 0) {
            //Store card parent link.
            _cardsClass = null;
            Reset();

            //Do the rest of the initing, setup.
            Init(null, true, suit, rank, deckNum, 0.0f, 0.0f, 0.0f);
        }


        public Card(Tiny tc) {
            _cardsClass = null;
            Reset();

            //Do the rest of the initing, setup.
            Init(null, true, (Cards.Suit)tc.Suit, (Cards.Rank)tc.Rank, tc.DeckNum, 0.0f, 0.0f, 0.0f);
        }


        /// <summary>
        /// Builds a face-up card with deck number 0, since Basic holds no deck number.
        /// </summary>
        public Card(Basic cb) {
            _cardsClass = null;
            Reset();

            //Do the rest of the initing, setup.
            Init(null, true, (Cards.Suit)cb.Suit, (Cards.Rank)cb.Rank, 0, 0.0f, 0.0f, 0.0f);
        }


        //This will copy all values in the other card, and to be used
        //for things like state saving, dump/hiding and so on.  It'll
        //copy current settings from the other card, and not change
        //the original.
        public Card(Card c, bool copyParentAlso = false) {
            // Reset runs after the class is set but clears the parent, so the parent is only
            // restored when copyParentAlso is true.
            _cardsClass = c._cardsClass;
            Reset();
            CopyFromOtherCard(in c, copyParentAlso);
        }


        ~Card() {
        }


        public void Reset() {
            _actualPosRet = Vector3.Zero;

            _parent = null;
            _suit = Cards.Suit.Unset;
            _rank = Cards.Rank.Unset;
            _deckNum = 0;
            _faceUp = false;
            _renderBothSides = false;

            _origPos = Vector3.Zero;
            _fixedPos = Vector3.Zero;
            _savePos = Vector3.Zero;
            _origRot = Vector3.Zero;
            _rot = Vector3.Zero;
            _saveRot = Vector3.Zero;
            _hasScale = false;
            _scale = Vector3.One;
            _xGapMult = 0.0f;
            _yGapMult = 0.0f;
            _spreadRandomAdjust = Vector2.Zero;
            _zAngleRandomAdjust = 0.0f;
            _extraSpacing = Vector2.Zero;

            _faceTexModNum = -1;
            _hide = false;
            _selected = false;
            _rotateType = 0;
            _userData1 = 0;
            _userData2 = 0;

            UpdateMatrix();
        }


        public bool Init(Cards cardsP, bool faceUp, Cards.Suit suit, 
            Cards.Rank rank, sbyte deckNum, 
            float x, float y, float z) {

            //Active.
            _cardsClass = cardsP;
            _faceUp = faceUp;
            _suit = suit;
            _rank = rank;
            _deckNum = deckNum;
            InitTextureNumber();

            //Position and Rotation.
            _origPos = new Vector3(x, y, z);
            _fixedPos = new Vector3(x, y, z);         //Keeps orig position from dragging, flipping and stuff.                      
            _origRot = new Vector3(0.0f);             //Provide something we can easily key off of at least                 
            _rot = new Vector3(0.0f);                 //...for flipping.
            _xGapMult = 0.0f;
            _yGapMult = 0.0f;
            _spreadRandomAdjust = Vector2.Zero;
            _zAngleRandomAdjust = 0.0f;
            _extraSpacing = Vector2.Zero;

            _rotateType = 0;

            InitRandomAligments();

            UpdateMatrix();
            return true;    //future checks...
        }


        public void InitTextureNumber() {
            // A rank of zero or below has no face texture and gets -1.
            if ((int)_rank > 0)
                _faceTexModNum = Cards.GetNumberFromSuitAndRank(_suit, _rank);
            else
                _faceTexModNum = -1;
        }


        public void InitRandomAligments() {
            //The card must know the class - very useful
            //for non-global classes and internal code.
            if (_cardsClass != null && 
                _cardsClass._cardsHaveYgapMult &&
                _cardsClass._cardsYgapMax > 0.0f && 
                _cardsClass._cardsYgapMax < 1.0f) {

                // Only runs when the class max is strictly between 0 and 1; any other setting, or
                // no cards class, leaves the multiplier at 0.
                _yGapMult = Misc.RandRangeFloat(0.0f, _cardsClass._cardsYgapMax, false);
                _yGapMult = 1.0f - _yGapMult; //this will bump near 0s to near 1, and near 1s to near 0.0...
                //Now pick if we get closer or further from spread.
                if (Misc.RandChance(1)) { //50/50 if out or in.
                    // A draw of 0.25 gives 1 - 0.25 = 0.75 here and about 1.33 after inverting, so
                    // the multiplier lands on either side of 1; with the max kept below 1.0 the
                    // value before inverting stays above zero, so the division is never by zero.
                    _yGapMult = 1.0f / _yGapMult; //Now, if I have this right, any number near 1.0, near 1.0f with the left hand
                    //side of the spread will make the spread closer...any number nearer 0.0f 
                    //will make the spread out which is what we want still, but now it has been balanced
                    //based on the distribution.
                    //So, outcomes, are, oldVal = 0.0f to 1.0f.  newVall = oldVaal = 0/1, so the half-way point.  if oldVal
                    //gets closer to 0, then newVal gets closer to 0, making the spread less.  Alternatively, if the
                    //oldVal gets closer to 1, and the newVal gets closer to 1, making the spread more, more cards adjusted.
                }
            }
            else
                _yGapMult = 0.0f;

            //Same for x.
            if (_cardsClass != null && 
                _cardsClass._cardsHaveXgapMult &&
                _cardsClass._cardsXgapMax > 0.0f && 
                _cardsClass._cardsXgapMax < 1.0f) {

                _xGapMult = Misc.RandRangeFloat(0.0f, _cardsClass._cardsXgapMax, false);
                _xGapMult = 1.0f - _xGapMult; //this will bump near 0s to near 1, and near 1s to near 0.0...
                //Now pick if we get closer or further from spread.
                if (Misc.RandChance(1)) {    //50/50 if out or in.
                    // Same inversion as for Y: a draw of 0.25 gives 0.75, then about 1.33, so the
                    // spread multiplier can end up either below or above 1.
                    _xGapMult = 1.0f / _xGapMult; //Now, if I have this right, any number near 1.0, near 1.0f with the left hand
                                                 //side of the spread will make the spread closer...any number nearer 0.0f 
                                                 //will make the spread out which is what we want still, but now it has been balanced
                                                 //based on the distribution.
                                                 //So, outcomes, are, oldVal = 0.0f to 1.0f.  newVall = oldVaal = 0/1, so the half-way point.  if oldVal
                                                 //gets closer to 0, then newVal gets closer to 0, making the spread less.  Alternatively, if the
                                                 //oldVal gets closer to 1, and the newVal gets closer to 1, making the spread more, more cards adjusted.
                }
            }
            else
                _xGapMult = 0.0f;


            //Now same for the adjustments needed in the group itself.
            if (_cardsClass != null &&
                _cardsClass._cardsHaveXgapMult &&
                 _cardsClass._cardsXgapMax > 0.0f &&
                 _cardsClass._cardsXgapMax < 1.0f) {

                _spreadRandomAdjust.X = Misc.RandRangeFloat(0.0f, _cardsClass._cardsXgapMax, true);
            }
            else {
                _spreadRandomAdjust.X = 0.0f;
            }


            if (_cardsClass != null &&
            _cardsClass._cardsHaveYgapMult &&
             _cardsClass._cardsYgapMax > 0.0f &&
             _cardsClass._cardsYgapMax < 1.0f) {

                _spreadRandomAdjust.Y = Misc.RandRangeFloat(0.0f, _cardsClass._cardsYgapMax, true);
            }
            else {
                _spreadRandomAdjust.Y = 0.0f;
            }


            //Another random thing:  How far off center from the cards angle should we
            //go when we place it in that tableaux location?  How this works is that the group
            //keeps track of how far the card can be off by.  So, this need parent!
            _zAngleRandomAdjust = 0.0f; //self-made pile, default.
            // The Z angle jitter depends on the parent, so a card built before it is given a
            // parent always gets 0 here; calling this again after setting a parent is what gives
            // it an angle offset.
            if (_parent != null)
                _zAngleRandomAdjust = Misc.RandRangeFloat(0.0f, _parent.GetZAngleRandomAdjustment(this), true);
        }


        public bool SetSuitAndRank(Cards.Suit suit, Cards.Rank rank) {
            //Update suit
            if (suit >= Cards.Suit.BeginIteration)
                _suit = suit;

            //Update rank and color:
            if (rank >= Cards.Rank.BeginIteration)
                _rank = rank;

            // Uses the current suit and rank, so a rejected suit or rank leaves the old value in
            // place and the texture number follows it.
            if ((int)_rank > 0)
                _faceTexModNum = Cards.GetNumberFromSuitAndRank(_suit, _rank);
            else
                _faceTexModNum = -1;

            return true;
        }


        public bool SetSuitAndRank(int suit, int rank) {
            return SetSuitAndRank((Cards.Suit)suit, (Cards.Rank)rank);
        }


        //Use: card instance class must be ready.  Card was just resized for scale, so call if
        //need adjusting back on-screen.
        public void CallUpdateAdjustmentsCB() {
            if (_cardsClass != null &&
                _cardsClass._cardAdjustmentCb != null)
                _cardsClass._cardAdjustmentCb?.Invoke(this);
        }


        //Optional functionality:  Should all cards be given a base, default position??  This will move
        //the card, retaining xAdjust, yAdjust (based on orig pos...if needed), 
        //and the Z adjust as is (0, or even what is there).
        //If really wanted to, could then use other ops, too, 
        //but allow.  Optionally, this function will keep the xAdjust and yAdjust as is, and
        //just adjust (move up/down) entire card, for an all over, unified, next step, etc., move (animate or not).  If specified,
        //will immediately update matrix (no animation) and move card to where it needs to go.
        public void SetOrigPos(float x, float y, float z, bool keepCurAdjustments, bool updateCardAdjustments) {


            //Adjust all positions based on where the old position is vs the new
            //flip point.
            float xDiff = _fixedPos.X - _origPos.X;
            float yDiff = _fixedPos.Y - _origPos.Y;
            float zDiff = _fixedPos.Z - _origPos.Z;

            //Update orig position:
            _origPos.X = x;
            _origPos.Y = y;
            _origPos.Z = z;

            // Keeping adjustments moves the card by the same amount as its base; otherwise any
            // drag or spread offset is dropped.
            if (keepCurAdjustments) {
                _fixedPos.X = _origPos.X + xDiff;
                _fixedPos.Y = _origPos.Y + yDiff;
                _fixedPos.Z = _origPos.Z + zDiff;
            }
            else {
                _fixedPos.X = _origPos.X;
                _fixedPos.Y = _origPos.Y;
                _fixedPos.Z = _origPos.Z;
            }


            //Need callback from source world if user has provided?
            if (updateCardAdjustments)
                CallUpdateAdjustmentsCB();


            UpdateMatrix();
        }


        ref Vector3 GetPos() {   //Internal use.
            return ref _fixedPos;
        }


        public void GetPos(out Vector3 pos) { //Good for non-internal use.
            pos = new Vector3();
            pos = _fixedPos;
        }


        ref Vector3 GetRot() {
            return ref _rot;
        }


        public void GetRot(out Vector3 rot) {
            rot = new Vector3();
            rot = _rot;
        }


        //To be used to adjust (usually) on the fly.  This is the _fixedPosition.
        public void SetPos(in Vector3 pos) {
            _fixedPos = pos;
            UpdateMatrix();
        }


        public void SetRot(in Vector3 rot) {
            _rot = rot;
            UpdateMatrix();
        }


        public void SetPosAndRot(in Vector3? pos, in Vector3? rot) {
            //Adjust settings if need.
            if (pos != null)
                _fixedPos = (Vector3)pos;
            else
                _fixedPos = new Vector3(0.0f);

            if (rot != null)
                _rot = (Vector3)rot;
            else
                _rot = new Vector3(0.0f);

            // Clears any scale, so calling this on a scaled card draws it at normal size even
            // though _scale keeps its value.
            _hasScale = false;

            UpdateMatrix();
        }


        public void SetPosRotAndScale(in Vector3? pos, in Vector3? rot, in Vector3? scale) {
            //Adjust settings if need.
            if (pos != null)
                _fixedPos = (Vector3)pos;
            else
                _fixedPos = new Vector3(0.0f);



            if (rot != null)
                _rot = (Vector3)rot;
            else
                _rot = new Vector3(0.0f);


            if (scale != null) {
                Vector3 sc = (Vector3)scale;
                // A scale of exactly one on every axis is stored as no scale, so the matrix skips
                // the scale step.
                if (sc.X != 1.0f || sc.Y != 1.0f || sc.Z != 1.0f) {
                    _scale = sc;
                    _hasScale = true;
                }
                else {
                    _scale = new Vector3(1.0f);
                    _hasScale = false;
                }
            }
            else {
                _scale = new Vector3(1.0f);
                _hasScale = false;
            }

            UpdateMatrix();
        }


        //Call after any card modification adjustments:
        public void UpdateMatrix() {

            //Create transform so each card is in correct position from the card array.					
            _matrix = Matrix.CreateTranslation(_fixedPos);

            // Each rotation is multiplied in front of the running matrix, so with row vectors the
            // scale applies first, then Y, then Z, then X, then the translation; changing this
            // order changes where a rotated or scaled card is drawn.
            if (_rot.X != 0.0f) {
                Matrix xRot = Matrix.CreateRotationX(_rot.X);
                _matrix = Matrix.Multiply(xRot, _matrix);
            }

            // The random Z offset is added to the card's own Z rotation, so a card with no Z
            // rotation can still be drawn tilted.
            if (_rot.Z != 0.0f || _zAngleRandomAdjust != 0.0f) {
                Matrix zRot = Matrix.CreateRotationZ(_rot.Z + _zAngleRandomAdjust);
                _matrix = Matrix.Multiply(zRot, _matrix);
            }

            if (_rot.Y != 0.0f) {
                Matrix yRot = Matrix.CreateRotationY(_rot.Y);
                _matrix = Matrix.Multiply(yRot, _matrix);
            }

            // Scale is only applied when the flag is set, so writing _scale without also setting
            // _hasScale has no effect on the matrix.
            if (_hasScale == true) {
                Matrix scale = Matrix.CreateScale(_scale);
                _matrix = Matrix.Multiply(scale, _matrix);
            }
        }
        #endregion




        #region  //Collision:
        //Checks if point is inside or not - accounting for card rotation.
        public bool IsCursorInside(in Vector2 pos) {
            if (_cardsClass == null) {
                Log.Error("No cards class");
                return false;
            }

            Vector3 pointUnder = Vector3.Zero;

            //Circuit:  if there is a parent, then:
            //          - if parent is setup, then:
            //              - rather than using the card actual position in the card class,
            //                use the parent height instead
            //          - if parent is not set up, then
            //              - the colliders are not where they need to be, and we are undefined
            //                behind the cursor at least.  
            //              - use the card's actual height
            //              - error this case
            //- if no parent, then:
            //      - use the card's actual height since that's all that is needed.
            if (_parent != null) {
                if (_parent.IsSetup() == true) {
                    // The touch ray is cast at the parent's depth plus the card's own Z offset,
                    // because _fixedPos is relative to the parent.
                    if (!_cardsClass.Get3dPointUnderCursor(pos, _parent._vars.Pos.Z + _fixedPos.Z, out pointUnder))
                        return false;
                }
                //The cards when this is set is useless since the parent is wrong - colliders have not been
                //updated because somewhere there is a bug that didn't update correctly.
                else {
                    Log.Error("Parent Not Ok");
                    // Falls back to the card's own Z alone, so the hit plane may be at the wrong
                    // depth while the parent is not set up.
                    if (!_cardsClass.Get3dPointUnderCursor(pos, _fixedPos.Z, out pointUnder))
                        return false;
                }
            }
            else {
                //No parent so get hit by default:
                if (!_cardsClass.Get3dPointUnderCursor(pos, _fixedPos.Z, out pointUnder))
                    return false;
            }


            // The X and Y found for the touch are in world space, matching IsPointInside, which
            // adds the parent offset itself.
            return IsPointInside(pointUnder.X, pointUnder.Y);
        }



        public bool IsPointInside(float x, float y) {
            if (_cardsClass == null) {
                Log.Error("No cards class");
                return false;
            }

            //See where the card origin point is first no matter if parent's changed, etc.;
            float xVal = _fixedPos.X;
            float yVal = _fixedPos.Y;
            if (_parent != null) {
                xVal += _parent._vars.Pos.X;
                yVal += _parent._vars.Pos.Y;
            }


            //Simple return first if Z rot is ok - check if Cartesian system.
            if (_rot.Z == 0.0f && (_parent == null || _parent._vars.Angle == 0.0f)) {
                // Left and bottom edges count as inside and right and top edges do not, so a point
                // on a shared edge between two touching cards hits only one of them.
                if (x >= (xVal - _cardsClass._cardSize_2.X) && x < (xVal + _cardsClass._cardSize_2.X) &&
                  y >= (yVal - _cardsClass._cardSize_2.Y) && y < (yVal + _cardsClass._cardSize_2.Y)) {
                    return true;
                }
                return false;
            }


            //Must use rotated card collider always:  https://math.stackexchange.com/questions/190111/how-to-check-if-a-point-is-inside-a-rectangle
            //We use cross products to determine if the point is inside the card or not.	
            //- if we got out easy, return, easy...
            GetCornerPoints(out Vector2 topLeft, out Vector2 topRight, out Vector2 bottomRight, out Vector2 bottomLeft);
            float ABx = topRight.X - topLeft.X;
            float ABy = topRight.Y - topLeft.Y;
            float BCx = bottomLeft.X - topLeft.X;
            float BCy = bottomLeft.Y - topLeft.Y;

            // Projects the point onto the top edge and the left edge in turn; the point is inside
            // only when both projections fall between the two ends of the edge.
            if (((x - topLeft.X) * ABx) + ((y - topLeft.Y) * ABy) < 0.0)
                return false;
            if (((x - topRight.X) * ABx) + ((y - topRight.Y) * ABy) > 0.0)
                return false;
            if (((x - topLeft.X) * BCx) + ((y - topLeft.Y) * BCy) < 0.0)
                return false;
            if (((x - bottomLeft.X) * BCx) + ((y - bottomLeft.Y) * BCy) > 0.0)
                return false;

            //else, return true  
            return true;
        }


        public bool IsPointInside(Vector2 pos) {
            return IsPointInside(pos.X, pos.Y);
        }


        public bool GetMinMaxPoints(out float minX, out float minY, out float maxX, out float maxY) {

            minX = minY = maxX = maxY = 0.0f;

            if (!GetCornerPoints(out Vector2 topLeft, out Vector2 topRight, out Vector2 bottomRight, out Vector2 bottomLeft))
                return false;

            //No matter how card is rotated, we only need ot analyze one corner at a time:            					
            if (topLeft.X <= topRight.X && topLeft.X <= bottomLeft.X && topLeft.X <= bottomRight.X)
                minX = topLeft.X;
            else if (topRight.X <= bottomLeft.X && topRight.X <= bottomRight.X)
                minX = topRight.X;
            else if (bottomLeft.X <= bottomRight.X)
                minX = bottomLeft.X;
            else
                minX = bottomRight.X;

            if (topLeft.Y <= topRight.Y && topLeft.Y <= bottomLeft.Y && topLeft.Y <= bottomRight.Y)
                minY = topLeft.Y;
            else if (topRight.Y <= bottomLeft.Y && topRight.Y <= bottomRight.Y)
                minY = topRight.Y;
            else if (bottomLeft.Y <= bottomRight.Y)
                minY = bottomLeft.Y;
            else
                minY = bottomRight.Y;


            if (topLeft.X >= topRight.X && topLeft.X >= bottomLeft.X && topLeft.X >= bottomRight.X)
                maxX = topLeft.X;
            else if (topRight.X >= bottomLeft.X && topRight.X >= bottomRight.X)
                maxX = topRight.X;
            else if (bottomLeft.X >= bottomRight.X)
                maxX = bottomLeft.X;
            else
                maxX = bottomRight.X;

            if (topLeft.Y >= topRight.Y && topLeft.Y >= bottomLeft.Y && topLeft.Y >= bottomRight.Y)
                maxY = topLeft.Y;
            else if (topRight.Y >= bottomLeft.Y && topRight.Y >= bottomRight.Y)
                maxY = topRight.Y;
            else if (bottomLeft.Y >= bottomRight.Y)
                maxY = bottomLeft.Y;
            else
                maxY = bottomRight.Y;

            return true;
        }


        public Vector2? GetCenterPoint() {
            //This will take into account the card rotation, 
            //returns the mid point of the card which is also
            //the card's actuall position (I think).
            if (!GetMinMaxPoints(out float xMin, out float yMin, out float xMax, out float yMax))
                return null;
            return new Vector2(xMin + ((xMax - xMin) / 2.0f), yMin + ((yMax - yMin) / 2.0f));
        }
        #endregion




        #region //more collision:
        bool GetCornerPoints(out Vector2 topLeft, out Vector2 topRight, out Vector2 bottomRight, out Vector2 bottomLeft) {
            if (_cardsClass == null) {
                topLeft = new Vector2();
                bottomLeft = new Vector2();
                topRight = new Vector2();
                bottomRight = new Vector2();
                Log.Error("No cards class");
                return false;
            }


            //See where the card origin point is first no matter if parent's changed, etc.;
            float xVal = _fixedPos.X;
            float yVal = _fixedPos.Y;
            if (_parent != null) {
                xVal += _parent._vars.Pos.X;
                yVal += _parent._vars.Pos.Y;
            }

            float rot = _rot.Z; //card rotation
            if (_parent != null)
                rot += _parent._vars.Angle;   //parent's value.



            //Simple return first if Z rot is ok - Cartesian.
            if (rot == 0.0f) {
                // With no rotation, "top" is the larger Y, which assumes a Y-up world.
                topLeft = new Vector2(xVal - _cardsClass._cardSize_2.X, yVal + _cardsClass._cardSize_2.Y);
                topRight = new Vector2(xVal + _cardsClass._cardSize_2.X, yVal + _cardsClass._cardSize_2.Y);
                bottomLeft = new Vector2(xVal - _cardsClass._cardSize_2.X, yVal - _cardsClass._cardSize_2.Y);
                bottomRight = new Vector2(xVal + _cardsClass._cardSize_2.X, yVal - _cardsClass._cardSize_2.Y);
                return true;   //all set.
            }


            //Else the topLeft is inside the card so I get so deep into the card, to get to the tip that I want to advance the most to find the x,y's.
            //I then use that rotated diag. as user for both x,f(y) and x(y),f(y).
            float xDim = _cardsClass._cardSize_2.X;
            float yDim = _cardsClass._cardSize_2.Y;
            // Half the diagonal length, from centre to corner; with half sizes 3 and 4 this is 5,
            // and the corner angle is atan(4/3), about 0.93 radians.
            float diag = (float)Math.Sqrt((xDim * xDim) + (yDim * yDim));
            float diagRot;
            // A zero half width would divide by zero, so the corner angle is forced to 0 and all
            // four corners then lie on one line through the centre.
            if (xDim != 0.0f)
                diagRot = (float)Math.Atan(yDim / xDim);
            else
                diagRot = 0.0f;

            //Since the width and diag. length is '2', we can just use cos/sin functions
            //with rotation to find the point, rotating CCW...
            topLeft = new Vector2(xVal - (float)(Math.Cos(-diagRot + rot)) * diag,
                                 yVal - (float)(Math.Sin(-diagRot + rot)) * diag);
            topRight = new Vector2(xVal + (float)(Math.Cos(diagRot + rot)) * diag,
                                  yVal + (float)(Math.Sin(diagRot + rot)) * diag);
            bottomRight = new Vector2(xVal + (float)(Math.Cos(-diagRot + rot)) * diag,
                                     yVal + (float)(Math.Sin(-diagRot + rot)) * diag);
            bottomLeft = new Vector2(xVal - (float)(Math.Cos(diagRot + rot)) * diag,
                                    yVal - (float)(Math.Sin(diagRot + rot)) * diag);
            return true;
        }


        public Vector2[] GetCornerPoints() {
            if (!GetCornerPoints(out Vector2 topLeft, out Vector2 topRight, out Vector2 bottomRight, out Vector2 bottomLeft))
                return null;
            return new Vector2[] { topLeft, topRight, bottomRight, bottomLeft };
        }
        #endregion



        #region //compare and pos fetching:
        //- Changes in 'cards' const numbers below, do not change anything here.  
        //Sanity checking.
        //Example:  IsSpadeAce() => IsCardOf(Spade, Ace);
        public bool Is(Cards.Suit suit, Cards.Rank rank) {
            return _suit == suit && _rank == rank ? true : false;
        }


        public bool Is(Cards.Suit suit, Cards.Rank rank, byte deckNum) {
            // Compares deck number too, so identical cards from two decks do not match here.
            return _suit == suit && _rank == rank && _deckNum == deckNum ? true : false;
        }


        public bool Is(Tiny tc) {
            return (int)_suit == tc.Suit && (int)_rank == tc.Rank && _deckNum == tc.DeckNum ? true : false;
        }


        public bool Is(Basic cb) {
            return (int)_suit == cb.Suit && (int)_rank == cb.Rank ? true : false;
        }


        public bool Is(Card c) {
            if (c == null)
                return false;
            // Compares suit and rank only; deck number and facing are ignored, so two cards from
            // different decks match.
            return _suit == c._suit && _rank == c._rank ? true : false;
        }


        //Aces low (1), jacks eleven, queens 12, kings 13, aces high 1, etc.,... ets,.
        public int GetRankValueAces1() {
            switch (_rank) {
                case Cards.Rank.AceLow: return 1;
                case Cards.Rank.Two: return 2;
                case Cards.Rank.Three: return 3;
                case Cards.Rank.Four: return 4;
                case Cards.Rank.Five: return 5;
                case Cards.Rank.Six: return 6;
                case Cards.Rank.Seven: return 7;
                case Cards.Rank.Eight: return 8;
                case Cards.Rank.Nine: return 9;
                case Cards.Rank.Ten: return 10;
                case Cards.Rank.Jack: return 11;
                case Cards.Rank.Queen: return 12;
                case Cards.Rank.King: return 13;
                case Cards.Rank.AceHigh: return 1;
                case Cards.Rank.Unset: return 0;
                default: return 0;
            }
        }


        public int GetRankValueAces1Courts10() {
            switch (_rank) {
                case Cards.Rank.AceLow: return 1;
                case Cards.Rank.Two: return 2;
                case Cards.Rank.Three: return 3;
                case Cards.Rank.Four: return 4;
                case Cards.Rank.Five: return 5;
                case Cards.Rank.Six: return 6;
                case Cards.Rank.Seven: return 7;
                case Cards.Rank.Eight: return 8;
                case Cards.Rank.Nine: return 9;
                case Cards.Rank.Ten: return 10;
                case Cards.Rank.Jack: return 10;
                case Cards.Rank.Queen: return 10;
                case Cards.Rank.King: return 10;
                case Cards.Rank.AceHigh: return 1;
                case Cards.Rank.Unset: return 0;
                default: return 0;
            }
        }


        //####old.
        //This will return the position of the card that is up, not just within
        //the par ent object that is connected to the card.
        public void GetActualPos(out Vector3 pos) {
            if (_parent != null) {
                // Actual position is the parent's position plus the card's own offset on every
                // axis; parent rotation is not applied.
                pos = new Vector3() { X = _parent._vars.Pos.X + _fixedPos.X, Y = _parent._vars.Pos.Y + _fixedPos.Y, Z = _parent._vars.Pos.Z + _fixedPos.Z };
                return;
            }

            //Else ok as is.
            pos = new Vector3();
            pos = _fixedPos;
        }


        //####new return type.	
        public Vector3 GetActualPos() {
            // The result is also kept in _actualPosRet, which GetActualPosNoCalc returns without
            // recomputing.
            if (_parent != null)
                _actualPosRet = new Vector3() { X = _parent._vars.Pos.X + _fixedPos.X, Y = _parent._vars.Pos.Y + _fixedPos.Y, Z = _parent._vars.Pos.Z + _fixedPos.Z };
            else {
                _actualPosRet = new Vector3();
                _actualPosRet = _fixedPos;
            }
            return _actualPosRet;
        }


        ref Vector3 GetActualPosNoCalc() {
            return ref _actualPosRet;
        }


        public void SetExtraSpacingWithinGroup(float xSpacing, float ySpacing) {
            _extraSpacing.X = xSpacing; _extraSpacing.Y = ySpacing;
        }


        public string GetDisplayString() {
            string rankS;
            // Low aces show as "a" and high aces as "A"; an unset value shows "-" and anything
            // else shows "?".
            switch ((int)_rank) {
                case (int)Cards.Rank.AceLow: rankS = "a"; break;
                case (int)Cards.Rank.Two: rankS = "2"; break;
                case (int)Cards.Rank.Three: rankS = "3"; break;
                case (int)Cards.Rank.Four: rankS = "4"; break;
                case (int)Cards.Rank.Five: rankS = "5"; break;
                case (int)Cards.Rank.Six: rankS = "6"; break;
                case (int)Cards.Rank.Seven: rankS = "7"; break;
                case (int)Cards.Rank.Eight: rankS = "8"; break;
                case (int)Cards.Rank.Nine: rankS = "9"; break;
                case (int)Cards.Rank.Ten: rankS = "T"; break;
                case (int)Cards.Rank.Jack: rankS = "J"; break;
                case (int)Cards.Rank.Queen: rankS = "Q"; break;
                case (int)Cards.Rank.King: rankS = "K"; break;
                case (int)Cards.Rank.AceHigh: rankS = "A"; break;
                case (int)Cards.Rank.Unset: rankS = "-"; break;
                default: rankS = "?"; break;
            }

            string suitS;
            switch ((int)_suit) {
                case (int)Cards.Suit.Hearts: suitS = "h"; break;
                case (int)Cards.Suit.Spades: suitS = "s"; break;
                case (int)Cards.Suit.Diamonds: suitS = "d"; break;
                case (int)Cards.Suit.Clubs: suitS = "c"; break;
                case (int)Cards.Suit.Unset: suitS = "-"; break;
                default: suitS = "?"; break;
            }

            return rankS + suitS;
        }


        //Note, colors are ignored.
        public Compact FillCompactCard() {
            // Every stored field is written, but the card's parent, cards class and matrix are
            // not; the matrix is rebuilt when read back.
            return new Compact() { Suit = (sbyte)_suit, Rank = (sbyte)_rank, DeckNum = _deckNum,
                FaceUp = _faceUp, RenderBothSides = _renderBothSides, OrigPos = _origPos,
                FixedPos = _fixedPos, SavePos = _savePos, OrigRot = _origRot, Rot = _rot, SaveRot = _saveRot,
                HasScale = _hasScale, Scale = _scale, XGapMult = _xGapMult, YGapMult = _yGapMult, 
                SpreadRandomAdjust = _spreadRandomAdjust, ZAngleRandomAdjust = _zAngleRandomAdjust, ExtraSpacing = _extraSpacing, 
                FaceTexModNum = _faceTexModNum, Hide = _hide, Selected = _selected, RotateType = _rotateType, UserData1 = _userData1, UserData2 = _userData2 };
        }


        public void SetupFromCompactCard(in Compact cc) {
            // Goes through SetSuitAndRank, so a saved Unset suit or rank does not overwrite the
            // current value, and the texture number is computed there and then overwritten by the
            // saved one below.
            SetSuitAndRank((Cards.Suit)cc.Suit, (Cards.Rank)cc.Rank);
            SetDeckNum(cc.DeckNum);
            _faceUp = cc.FaceUp;
            _renderBothSides = cc.RenderBothSides;
            _origPos = cc.OrigPos;
            _fixedPos = cc.FixedPos;
            _savePos = cc.SavePos;
            _origRot = cc.OrigRot;
            _saveRot = cc.SaveRot;
            _rot = cc.Rot;
            _hasScale = cc.HasScale;
            _scale = cc.Scale;
            _xGapMult = cc.XGapMult;
            _yGapMult = cc.YGapMult;
            _spreadRandomAdjust = cc.SpreadRandomAdjust;
            _zAngleRandomAdjust = cc.ZAngleRandomAdjust;
            _extraSpacing = cc.ExtraSpacing;
            _faceTexModNum = cc.FaceTexModNum;
            _hide = cc.Hide;
            _selected = cc.Selected;
            _rotateType = cc.RotateType;
            _userData1 = cc.UserData1;
            _userData2 = cc.UserData2;
            UpdateMatrix();
        }


        public bool Is(Compact c, bool ignoreEmptyPositions = false) {
            if (c.Suit != (sbyte)_suit)
                return false;
            if (c.Rank != (sbyte)_rank)
                return false;
            if (c.DeckNum != _deckNum)
                return false;
            if (c.FaceUp != _faceUp)
                return false;
            if (c.RenderBothSides != _renderBothSides)
                return false;
            // When set, only the base and live positions are skipped; the saved position is still
            // compared.
            if (!ignoreEmptyPositions) {
                if (c.OrigPos != _origPos)
                    return false;
                if (c.FixedPos != _fixedPos)
                    return false;
            }
            if (c.SavePos != _savePos)
                return false;
            if (c.OrigRot != _origRot)
                return false;
            if (c.Rot != _rot)
                return false;
            if (c.SaveRot != _saveRot)
                return false;
            if (c.HasScale != _hasScale)
                return false;
            if (c.Scale != _scale)
                return false;
            if (c.XGapMult != _xGapMult)
                return false;
            if (c.YGapMult != _yGapMult)
                return false;
            if (c.SpreadRandomAdjust != _spreadRandomAdjust)
                return false;
            if (c.ZAngleRandomAdjust != _zAngleRandomAdjust)
                return false;
            if (c.ExtraSpacing != _extraSpacing)
                return false;
            if (c.FaceTexModNum != _faceTexModNum)
                return false;
            if (c.Hide != _hide)
                return false;
            if (c.Selected != _selected)
                return false;
            if (c.RotateType != _rotateType)
                return false;
            if (c.UserData1 != _userData1)
                return false;
            if (c.UserData2 != _userData2)
                return false;
            return true;
        }


        public Tiny FillCardTiny() {
            return new Tiny() { Suit = (sbyte)_suit, Rank = (sbyte)_rank, DeckNum = _deckNum };
        }


        public void SetFromCardTiny(in Tiny ct) {
            SetSuitAndRank((Cards.Suit)ct.Suit, (Cards.Rank)ct.Rank);
            SetDeckNum(ct.DeckNum);
        }


        public Basic FillCardBasic() {
            return new Basic() { Suit = (sbyte)_suit, Rank = (sbyte)_rank };
        }


        public void SetFromCardBasic(in Basic cb) {
            SetSuitAndRank((Cards.Suit)cb.Suit, (Cards.Rank)cb.Rank);
        }


        public FacedBasic FillCardFacedBasic() {
            return new FacedBasic() { Suit = (sbyte)_suit, Rank = (sbyte)_rank, FaceUp = _faceUp };
        }


        public void SetFromCardFacedBasic(in FacedBasic cfb) {
            SetSuitAndRank((Cards.Suit)cfb.Suit, (Cards.Rank)cfb.Rank);
            // Goes through SetFaceUp so the matrix is rebuilt; the other Set-from methods leave
            // the matrix as it was.
            SetFaceUp(cfb.FaceUp);
        }


        public void ClearParent() {
            _parent = null;
            // Refreshes the cached actual position, which now equals the card's own offset since
            // there is no parent.
            GetActualPos();
        }
        #endregion




        //These are fast access structures for dealing with the cards from minimalist point of 
        //view when dumping cards into binary format for reconstitutions and
        //then back later--'serialization'.
        //Note:  Structures struct-specific variables are all public for
        //direct access.
        [Obfuscation(ApplyToMembers = false)]
        [ProtoContract]
        public struct Tiny {
            //suit and rank are always little.
            [Obfuscation]
            [ProtoMember(1)]
            public sbyte Suit;
            [Obfuscation]
            [ProtoMember(2)]
            public sbyte Rank;
            [Obfuscation]
            [ProtoMember(3)]
            public sbyte DeckNum;

            public Tiny(in Tiny tc) {
                //suit and rank are always little.
                Suit = tc.Suit;
                Rank = tc.Rank;
                DeckNum = tc.DeckNum;
            }
        }


        [ProtoContract]
        [Obfuscation]
        public struct Basic {
            [ProtoMember(1)]
            public sbyte Suit;
            [ProtoMember(2)]
            public sbyte Rank;

            //Constructors:
            public Basic(sbyte suit, sbyte rank) {
                Suit = suit;
                Rank = rank;
            }


            public Basic(in Basic cb) {
                this.Suit = cb.Suit;
                this.Rank = cb.Rank;
            }


            public Basic(Card c) {
                if (c == null) {
                    Log.ErrorBadParameters();
                    // A null card gives suit and rank 0, which IsSet and IsValid treat as not set.
                    Suit = 0; Rank = 0;
                    return;
                }
                Suit = (sbyte)c.GetSuit();
                Rank = (sbyte)c.GetRank();
            }


            public void CopyFrom(in Basic cb) {
                this.Suit = cb.Suit;
                this.Rank = cb.Rank;
            }


            public void CopyFrom(Card c) {
                if (c == null) {
                    Log.ErrorBadParameters();
                    // On a null card the struct keeps its previous values.
                    return;
                }
                Suit = (sbyte)c.GetSuit();
                Rank = (sbyte)c.GetRank();
            }


            public void Set(Cards.Suit suit, Cards.Rank rank) {
                Suit = (sbyte)suit;
                Rank = (sbyte)rank;
            }


            public bool Is(in Basic cb) {
                if (Suit == cb.Suit && Rank == cb.Rank)
                    return true;
                return false;
            }


            public bool Is(Card c) {
                if (c == null) {
                    Log.ErrorBadParameters();
                    return false;
                }
                if (Suit == (int)c.GetSuit() && Rank == (int)c.GetRank())
                    return true;
                return false;
            }


            public bool Is(Cards.Suit suit, Cards.Rank rank) {
                if (Suit == (sbyte)suit && Rank == (sbyte)rank)
                    return true;
                return false;
            }


            public bool IsSet() {
                // Suit and rank both zero or both -1 count as not set without logging; any other
                // out-of-range pair is logged as an error.
                if (Suit >= (int)Cards.Suit.BeginIteration && Suit <= (int)Cards.Suit.EndIteration &&
                    Rank >= (int)Cards.Rank.BeginIteration && Rank <= (int)Cards.Rank.EndIteration)
                    return true;
                else if (Suit == 0 && Rank == 0)
                    return false;
                else if (Suit == -1 && Rank == -1)
                    return false;
                else {
                    Log.Error(string.Format("Card is not ok: [{0}, {1}].", Suit, Rank));
                    return false;
                }
            }


            public bool IsValid(bool allowLowAce = true, bool allowHighAce = true, bool showErrorIfNotValid = true) {
                // The ace flags only reject a card whose suit and rank are already in range.
                if (Suit >= (int)Cards.Suit.BeginIteration && Suit <= (int)Cards.Suit.EndIteration &&
                    Rank >= (int)Cards.Rank.BeginIteration && Rank <= (int)Cards.Rank.EndIteration) {
                    if (!allowLowAce && Rank == (int)Cards.Rank.AceLow) {
                        if (showErrorIfNotValid)
                            Log.Error("Card has low Ace: " + this.ToString());
                        return false;
                    }
                    if (!allowHighAce && Rank == (int)Cards.Rank.AceHigh) {
                        if (showErrorIfNotValid)
                            Log.Error("Card has high Ace: " + this.ToString());
                        return false;
                    }
                    return true;
                }
                else if (Suit == 0 && Rank == 0) {
                    if (showErrorIfNotValid)
                        Log.Error("Card is not set.");
                    return false;
                }
                else if (Suit == -1 && Rank == -1) {
                    if (showErrorIfNotValid)
                        Log.Error("Card is unset.");
                    return false;
                }
                else {
                    // This case always logs, even when showErrorIfNotValid is false.
                    Log.Error(string.Format("Card is not ok: [{0}, {1}].", Suit, Rank));
                    return false;
                }
            }


            public override string ToString() {
                char rankS = ' ';
                switch ((Cards.Rank)Rank) {
                    case Cards.Rank.AceLow: rankS = 'a'; break;
                    case Cards.Rank.Two: rankS = '2'; break;
                    case Cards.Rank.Three: rankS = '3'; break;
                    case Cards.Rank.Four: rankS = '4'; break;
                    case Cards.Rank.Five: rankS = '5'; break;
                    case Cards.Rank.Six: rankS = '6'; break;
                    case Cards.Rank.Seven: rankS = '7'; break;
                    case Cards.Rank.Eight: rankS = '8'; break;
                    case Cards.Rank.Nine: rankS = '9'; break;
                    case Cards.Rank.Ten: rankS = 'T'; break;
                    case Cards.Rank.Jack: rankS = 'J'; break;
                    case Cards.Rank.Queen: rankS = 'Q'; break;
                    case Cards.Rank.King: rankS = 'K'; break;
                    case Cards.Rank.AceHigh: rankS = 'A'; break;
                    case Cards.Rank.Unset: rankS = '-'; break;
                    default: rankS = '?'; break;
                }

                char suitS = ' ';
                switch ((Cards.Suit)Suit) {
                    case Cards.Suit.Hearts: suitS = 'h'; break;
                    case Cards.Suit.Spades: suitS = 's'; break;
                    case Cards.Suit.Diamonds: suitS = 'd'; break;
                    case Cards.Suit.Clubs: suitS = 'c'; break;
                    case Cards.Suit.Unset: suitS = '-'; break;
                    default: suitS = '?'; break;
                }

                return rankS.ToString() + suitS.ToString();
            }
        }


        [ProtoContract]
        [Obfuscation]
        public struct FacedBasic {
            [ProtoMember(1)]
            public sbyte Suit;
            [ProtoMember(2)]
            public sbyte Rank;
            [ProtoMember(3)]
            public bool FaceUp;

            /// <summary>
            /// Unlike Basic, there is no null check here; a null card throws.
            /// </summary>
            public FacedBasic(Card c) {
                Suit = (sbyte)c.GetSuit();
                Rank = (sbyte)c.GetRank();
                FaceUp = c.GetFaceUp();
            }
        }


        [ProtoContract]
        [Obfuscation]
        public struct Compact {
            //suit and rank are always little.
            [ProtoMember(1)]
            public sbyte Suit;
            [ProtoMember(2)]
            public sbyte Rank;
            [ProtoMember(3)]
            public sbyte DeckNum;

            [ProtoMember(4)]
            public bool FaceUp;
            [ProtoMember(5)]
            public bool RenderBothSides;

            [ProtoMember(6)]
            public SerializableVector3 OrigPos;
            [ProtoMember(7)]
            public SerializableVector3 FixedPos;
            [ProtoMember(8)]
            public SerializableVector3 SavePos;
            [ProtoMember(9)]
            public SerializableVector3 OrigRot;
            [ProtoMember(10)]
            public SerializableVector3 Rot;
            [ProtoMember(11)]
            public SerializableVector3 SaveRot;
            [ProtoMember(12)]
            public bool HasScale;
            [ProtoMember(13)]
            public SerializableVector3 Scale;
            [ProtoMember(14)]
            public float XGapMult;
            [ProtoMember(15)]
            public float YGapMult;
            [ProtoMember(16)]
            public SerializableVector2 SpreadRandomAdjust;
            [ProtoMember(17)]
            public float ZAngleRandomAdjust;
            [ProtoMember(18)]
            public SerializableVector2 ExtraSpacing;
            [ProtoMember(19)]
            public short FaceTexModNum;
            [ProtoMember(20)]
            public bool Hide;
            [ProtoMember(21)]
            public bool Selected;
            [ProtoMember(22)]
            public sbyte RotateType;
            [ProtoMember(23)]
            public int UserData1;
            [ProtoMember(24)]
            public int UserData2;
        }
    }
}
