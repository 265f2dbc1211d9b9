/*
 * Names two kinds of item to find: a symbol or a CPU variable.
 */
using System.Windows.Forms;

namespace BradeVel.Drivers.PRIVATO
{
    public enum FIND_ITEM
    {
        FI_SYMBOL,
        FI_CPU_VAR
    }
}
