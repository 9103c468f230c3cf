/*
 * Wraps one arbitrary object so it can be handed to a compiled script's Run method.
 */
namespace ProcessList
{
    public class CNode
    {
        private object m_sValue = string.Empty;

        public CNode(object _sValue)
        {
            m_sValue = _sValue;
        }

        public object Value
        {
            get { return m_sValue; }
        }
    }
}
