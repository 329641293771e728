/*
 * Carries an item and a quantity, which is zero unless given, as a subscription payload. The
 * generic data accessors throw NotSupportedException, so receivers must call GetItem and
 * GetQuantity instead.
 */
using System;

public class ItemSubscription : SubscriptionAbstract
{

   private ItemAbstract item;

   private int quantity;
   
   public ItemSubscription (ItemAbstract item)
   {
      this.item = item;
      this.quantity = 0;
   }
   
   public ItemSubscription (ItemAbstract item, int qty)
   {
      this.item = item;
      this.quantity = qty;
   }

   public ItemAbstract GetItem ()
   {
      return this.item;
   }
   
   public int GetQuantity ()
   {
      return this.quantity;
   }

   public override T GetData<T> ()
   {
      throw new NotSupportedException ();
   }

   public override void SetData<T> (T data)
   {
      throw new NotSupportedException ();
   }
}
