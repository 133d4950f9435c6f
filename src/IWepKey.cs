namespace Email2SMS
{
    // ========================================================================================
    //     ROLES AND RESPONSIBILTIIES
    // ========================================================================================
    //
    //     * Genarting strong key for encryption and decryption.
    //     * Convert Key into Hex String.
    //     * Locate Index for new Character in Ascii code.
    //     * Determines strong keys
    //     
    // ========================================================================================

	public interface IWepKey
    {
        /// <summary>
        /// Settable too, despite the Get prefix in its name.
        /// </summary>
        string GetWepKey { get; set; }

        int LocateAsciiIndex(char Character);
        string StringToHex();
        /// <summary>
        /// Takes a plain int, so WepKeyType members need an explicit cast.
        /// </summary>
        string GenerateStrongKey(int type);
        
    }
 }
