/*
 * Orders string pairs by Key and uses Value only when both keys are empty; setting Inverse
 * reverses the order.
 */
using System.Collections.Generic;

namespace AvTextBox
{
    class objStringComparer:IComparer<System.Collections.Generic.KeyValuePair<string,string>>
    {
        public bool Inverse=false;

        #region IComparer Members

        public int Compare(KeyValuePair<string, string> x, KeyValuePair<string, string> y)
        {
            int temp = 0;
            // If only one key is empty, the pair is still compared by Key, so it sorts before any
            // non-empty key.
            if (x.Key.Length == 0 && y.Key.Length == 0)
            {
                temp = string.Compare(x.Value, y.Value);
            }
            else
            {
                temp = string.Compare(x.Key, y.Key);
            }

            if (Inverse)
                return temp * -1;

            return temp;
        }

        #endregion
    }
}
