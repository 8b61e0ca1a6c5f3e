/*
 * Adds a CardData2 to the FDMS transaction, shared with derived classes through the card field,
 * and turns its data into a CardBrand result. ResetState replaces the card before the base reset
 * runs.
 */
namespace PaymentGateway
{
    internal class TransactionBase2 : FdmsTransaction
    {
        protected internal CardData2 card = new CardData2();

        public TransactionBase2(object owner, object state) : base(owner, state)
        {
        }

        public CardData2 GetCard()
        {
            return this.card;
        }

        /// <summary>
        /// Stores the reference as given; ResetState later replaces the field instead of clearing
        /// this object.
        /// </summary>
        public void SetCard(CardData2 value)
        {
            this.card = value;
        }

        /// <summary>
        /// Uses the account number and expiration when the card is present or the D count of Track1
        /// is not positive, and the Track1 text otherwise. An EngineException from either path is
        /// swallowed, and brand.c() is still returned.
        /// </summary>
        public int Reverse()
        {
            CardBrand brand = new CardBrand();
            try
            {
                if ((this.card.IsCardPresent() || (((IEngineAccess) this).D(this.card.Track1()) <= 0)))
                {
                    brand.S(this.card.AccountNumber());
                    brand.v(this.card.ExpirationMonth());
                    brand.E(this.card.ExpirationYear());
                    brand.nL();
                }
                else
                {
                    brand.W(this.card.Track1());
                    brand.nL();
                }
            }
            catch (EngineException)
            {
            }
            return brand.c();
        }

        public override int ResetState()
        {
            // The new card is reset before base.ResetState, so derived resets that call this
            // method first, such as BaseTransaction's, configure this fresh object.
            this.card = new CardData2();
            this.card.ResetCard();
            return base.ResetState();
        }
    }
}
