/*
 * An offer's ad settings: the ad type, the eligible provider names and a validation-skip flag.
 */
using System.Collections.Generic;

namespace Offers
{
    public class AdData
    {
        public string adType;
        public List<string> adProviders;
        public bool skipValidation;
    }
}
