using ProtoBuf;
using System.Reflection;

namespace CardsCore
{
    //Class that represents a group of cards in basic form (faceup or not).

    [ProtoContract]
    [Obfuscation(ApplyToMembers = false)]
    public class CardBasicGroup
    {
        /// <summary>
        /// The protobuf field number and member name must stay the same, or saved data can no
        /// longer be read back.
        /// </summary>
        [Obfuscation]
        [ProtoMember(1)] //@is: cannot easily change names//@note: do not use "NumCards" here. It's better to keep this object as simple a container as possible. Also ProtoBuf breaks if the name is changed. Also, this shouldn't ever change.
        public Card.Basic[] Cards;

        //loading (ProtoBuf) starts from an empty group
        private CardBasicGroup() : this(0) { }

        /// <summary>
        /// Array length is the card count here; there is no separate count field.
        /// </summary>
        public CardBasicGroup(int numCards)
        {
            Cards = new Card.Basic[numCards];
        }

        /// <summary>
        /// Copying a null group or one with no array gives an empty array, so Cards is never left
        /// null.
        /// </summary>
        public CardBasicGroup(CardBasicGroup g)
        {
            if(g == null || g.Cards == null)
            {
                if(g == null) { Engine.Log.ErrorBadParameters(); } else { Engine.Log.ErrorNotSetup(); }
                Cards = new Card.Basic[0];
                return;
            }

            Cards = new Card.Basic[g.Cards.Length];
            for(int i = 0; i < g.Cards.Length; ++i)
            {
                Cards[i] = g.Cards[i];
            }
        }

        /// <summary>
        /// The array is reused when the lengths match and replaced only when the size differs.
        /// </summary>
        public void CopyFromOtherGroup(CardBasicGroup g)
        {
            if(g == null || g.Cards == null)
            {
                if(g == null) { Engine.Log.ErrorBadParameters(); } else { Engine.Log.ErrorNotSetup(); }
                Cards = new Card.Basic[0];
                return;
            }

            if(Cards.Length != g.Cards.Length)
            {
                Cards = new Card.Basic[g.Cards.Length];
            }

            for(int i = 0; i < g.Cards.Length; ++i)
            {
                Cards[i] = g.Cards[i];
            }
        }

        [Obfuscation]
        public int Length { get { return Cards.Length; } }
        /// <summary>
        /// Returns a reference, so callers can change a card in place inside the group.
        /// </summary>
        public ref Card.Basic this[int i] { get { return ref Cards[i]; } }
        public bool HasCard(Card.Basic cb)
        {
            for(int i = 0; i < Cards.Length; ++i)
            {
                if(cb.Is(Cards[i])) { return true; }
            }
            return false;
        }

        public void Recreate(int numCards)
        {
            Cards = new Card.Basic[numCards];
        }

        public void Empty()
        {
            Cards = new Card.Basic[0];
        }
    }
}
