/*
 * Checks at startup whether database configuration exists and, if it does not, runs the setup
 * wizard modally. CheckConfig returns OK when the configuration is already present or the wizard
 * was confirmed, and Error otherwise.
 */
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules;
using Quaretix.ValleTra.Designer.Codebooks;

namespace Quaretix.ValleTra.Designer
{
    public class SQLInstaller
    {
        public enum EnumInstallerResult
        {
            OK,
            MissingSQLServer,
            Error
        }

        private DesignerInfrastructure infrastructure;

        /// <summary>
        ///Initializes a new instance of the <see cref="SQLInstaller"/> class.
        /// </summary>
        public SQLInstaller(DesignerInfrastructure infrastructure)
        {
            this.infrastructure = infrastructure;
        }

        /// <summary>
        /// Zkontroluje konfiguraci SQL serverů a případně inicializuje instalaci
        /// </summary>
        /// <returns></returns>
        public EnumInstallerResult CheckConfig()
        {
            // Configuration counts as present only when both the Shop.DatabaseLayer.Config section
            // and connection section 0 exist; any other combination is treated as
            // MissingSQLServer.
            EnumInstallerResult result = EnumInstallerResult.Error;
            if (infrastructure.ConfigManager.SectionExists("Shop.DatabaseLayer.Config"))
            {
                if (infrastructure.ConfigManager.SectionExists("Shop.DatabaseLayer.ConnectionString.0"))
                {
                    result = EnumInstallerResult.OK;
                }
                else
                    result = EnumInstallerResult.MissingSQLServer;
            }
            else
                result = EnumInstallerResult.MissingSQLServer;

            if (result == EnumInstallerResult.MissingSQLServer)
            {
                // MissingSQLServer is never returned. It becomes OK when the wizard closes with
                // DialogResult.OK, and Error otherwise.
                if (ShowWizard()) result = EnumInstallerResult.OK; else result = EnumInstallerResult.Error;
            }
            return result;
        }

        /// <summary>
        /// Zadá informace nutné pro připojení k databázi
        /// </summary>
        /// <returns></returns>
        private bool ShowWizard()
        {
            bool res = false;
            // The using block disposes the wizard form once its modal ShowDialog returns.
            using (Wizard wizard = new Wizard(this.infrastructure))
            {
                res = (wizard.ShowDialog() == DialogResult.OK);
            }
            return res;
        }
    }
}
