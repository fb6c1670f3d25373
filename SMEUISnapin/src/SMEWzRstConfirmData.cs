/*
 * Plain holder for a list of detail strings; the list starts null.
 */
using System.Collections.Generic;

namespace SMEUISnapin
{
    public class SMEWzRstConfirmData
    {
        public List<string> m_lstDetails;
    }
}
