/*
 * Selects the direction a wizard works in: import, export, convert, or both.
 */
using System;

namespace Quaretix.ValleTra.Designer.Modules.DataConnectorModuleLibrary
{
    public enum WizardMode
    {
        Both = default(int),

        Import = 1,

        Export = 2,

        Convert = 3,
    }
}
