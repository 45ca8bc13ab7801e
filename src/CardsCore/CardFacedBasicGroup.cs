using ProtoBuf;
using System.Reflection;

namespace CardsCore
{
    //Class that represents a group of cards in basic form with faceup being on or off.

    [ProtoContract]
    [Obfuscation(ApplyToMembers = false)]
    public class CardFacedBasicGroup //small ProtoBuf classes need to be here if the game still uses them (adds-subtracts), but others should be serialized in the game itself
    {
        /// <summary>
        /// The protobuf field number and member name must stay the same, or saved data can no
        /// longer be read back.
        /// </summary>
        [Obfuscation]
        [ProtoMember(1)] //@is: cannot easily change names//@note: do not use "NumCards" here. It's better to keep this object as simple a container as possible. Also ProtoBuf breaks if the name is changed. Also, this shouldn't ever change.
        public Card.FacedBasic[] Cards;

        //loading (ProtoBuf) starts from an empty group
        private CardFacedBasicGroup() : this(0) { }

        public CardFacedBasicGroup(int numCards)
        {
            Cards = new Card.FacedBasic[numCards];
        }

        /// <summary>
        /// Copying a null group or one with no array gives an empty array, so Cards is never left
        /// null.
        /// </summary>
        public CardFacedBasicGroup(CardFacedBasicGroup g)
        {
            if(g == null || g.Cards == null)
            {
                if(g == null) { Engine.Log.ErrorBadParameters(); } else { Engine.Log.ErrorNotSetup(); }
                Cards = new Card.FacedBasic[0];
                return;
            }

            Cards = new Card.FacedBasic[g.Cards.Length];
            for(int i = 0; i < g.Cards.Length; ++i)
            {
                Cards[i] = g.Cards[i];
            }
        }

        /// <summary>
        /// The array is reused when the lengths match, so existing references to Cards see the new
        /// values; it is replaced only when the size differs.
        /// </summary>
        public void CopyFromOtherGroup(CardFacedBasicGroup g)
        {
            if(g == null || g.Cards == null)
            {
                if(g == null) { Engine.Log.ErrorBadParameters(); } else { Engine.Log.ErrorNotSetup(); }
                Cards = new Card.FacedBasic[0];
                return;
            }

            if(Cards.Length != g.Cards.Length)
            {
                Cards = new Card.FacedBasic[g.Cards.Length];
            }

            for(int i = 0; i < g.Cards.Length; ++i)
            {
                Cards[i] = g.Cards[i];
            }
        }

        [Obfuscation]
        public int Length { get { return Cards.Length; } }
        /// <summary>
        /// Returns a reference, so callers can change a card, including its face-up state, in
        /// place.
        /// </summary>
        public ref Card.FacedBasic this[int i] { get { return ref Cards[i]; } }

        public void Recreate(int numCards)
        {
            Cards = new Card.FacedBasic[numCards];
        }

        public void Empty()
        {
            Cards = new Card.FacedBasic[0];
        }
    }
}
