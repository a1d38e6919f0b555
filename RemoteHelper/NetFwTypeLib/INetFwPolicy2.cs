/*
 * Exposes only the rule collection of the native Windows Firewall policy COM interface, which is
 * matched by its GUID.
 */
#pragma warning disable 108, 114

namespace NetFwTypeLib {
    
    
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("98325047-C671-4174-8D81-DEFCD3F03186")]
    [System.Runtime.InteropServices.TypeIdentifier()]
    public interface INetFwPolicy2 {
        
        /// <summary>
        /// Placeholder that reserves eleven vtable slots; without it, Rules would map to the wrong
        /// native method.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        void _VtblGap1_11();
        
        INetFwRules Rules { [System.Runtime.InteropServices.DispId(7)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] get; }
    }
}
