namespace Renraro.ImporterCommon
{
   /// <summary>
   /// Generates item ids with negative numbers.
   /// </summary>
   public class NegativeItemIdGenerator
   {
      /// <summary>
      /// Each call hands out the current value and then decrements it, so values are unique per
      /// instance only. After int.MinValue the counter wraps around, which would end in positive
      /// numbers.
      /// </summary>
      private int nextNegativeId = -1;

      /// <summary>
      /// The first call will return -1, second -2, third -3, etc...
      /// </summary>
      /// <returns>A new negative number</returns>
      public int GetNextNegativeId()
      {
         return nextNegativeId--;
      }
   }
}
