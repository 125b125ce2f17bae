// Stand-in for the phone's store review task: no store is rebuilt, Show() only says on standard
// output that the store's review page of the game would open.
using System;

namespace Microsoft.Phone.Tasks
{
    public class MarketplaceReviewTask
    {
        public void Show()
        {
            Console.WriteLine("The store's review page of the game would open here.");
        }
    }
}
