/*
 * Lists block roles, each with a French display description.
 */
namespace BaseSetup
{
    public enum TypePosBlock
    {
        [System.ComponentModel.Description("Regroupement")]
        Head,
        [System.ComponentModel.Description("Totalisation")]
        Foot,
        /// <summary>
        /// Body is declared last, so its implicit value is 2, after Head at 0 and Foot at 1.
        /// </summary>
        [System.ComponentModel.Description("Détail")]
        Body
    }
}
