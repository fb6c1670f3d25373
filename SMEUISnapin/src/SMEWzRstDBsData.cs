/*
 * Holds a list of selected item strings, null until assigned.
 */
using System.Collections.Generic;

namespace SMEUISnapin
{
    public class SMEWzRstDBsData
    {
        public List<string> m_lstSelectedItems;
    }
}
