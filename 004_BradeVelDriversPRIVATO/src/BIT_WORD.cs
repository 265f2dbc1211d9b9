/*
 * Names three device kinds: bit, word, or unknown.
 */
using System.Windows.Forms;

namespace BradeVel.Drivers.PRIVATO
{
    public enum BIT_WORD
    {
        BIT_DEV,
        WORD_DEV,
        UNKNOWN_DEV
    }
}
