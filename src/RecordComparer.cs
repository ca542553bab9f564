/*
 * Orders Records best-first: a higher Score comes first, and for equal scores the later Time comes
 * first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class RecordComparer:Comparer<Record>
    {
        public override int Compare(Record x,Record y)
        {
            int result = Comparer<int>.Default.Compare(x.Score, y.Score);
            if (result==0)
            {
                result=Comparer<System.DateTime>.Default.Compare(x.Time, y.Time);
            }
                // Negation turns ascending into descending: scores 80 and 95 compare to -1, and
                // returning 1 puts 95 ahead.
                return -result;
        }
    }
