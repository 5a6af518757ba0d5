/*
 * Serializable pairing of a user Id with that user's score.
 */
using System;

namespace Pelsara.Framework.Social.Facebook
{
    [Serializable]
    public class FacebookUserScore
    {
        public string Id;
        public long Score;
    }
}
