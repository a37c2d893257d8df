/*
 * Holds a mode index, set by the constructor or setMode, and trans chooses how to convert the
 * given text by that index.
 */
namespace RdsProject
{
    public class ContextModeTranslator
    {
        private int modeIndex;

        public ContextModeTranslator(int _modeIndex)
        {
            modeIndex = _modeIndex;
        }

        public void setMode(int _modeIndex)
        {
            modeIndex = _modeIndex;
        }

        public string trans(string context)
        {
            // Index 0, and any index other than 1 to 3, returns the text unchanged.
            switch (modeIndex)
            {
                case (0): return context;
                case (1): return idDataModeOneTrans(context);
                case (2): return idDataModeTwoTrans(context);
                case (3): return memoryIdDataMode(context);
                default: return context;
            }
        }

        private string idDataModeOneTrans(string context)
        {
            return "";
        }

        private string idDataModeTwoTrans(string context)
        {
            return "";
        }

        private string memoryIdDataMode(string context)
        {
            return "";
        }
    }
}
