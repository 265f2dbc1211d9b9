/*
 * Callback that takes a grid row's currency manager, number and data and returns a string.
 */
using System;
using System.Windows.Forms;

namespace BradeVel.Drivers.PRIVATO
{
    public delegate String DataGridEventColumnEvent(CurrencyManager rowSource,
                                                    int rowNum,
                                                    object rowData);
}
