/*
 * Declares the Windows Firewall rule collection interface: rules can be enumerated through
 * IEnumerable, added as INetFwRule objects, or removed by name.
 */
#pragma warning disable 108, 114

namespace NetFwTypeLib {
    
    
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("9C4C6277-5027-441E-AFAE-CA1F542DA009")]
    [System.Runtime.InteropServices.TypeIdentifier()]
    public interface INetFwRules : System.Collections.IEnumerable {
        
        /// <summary>
        /// Reserves one vtable slot so that Add lands at its native offset.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        void _VtblGap1_1();
        
        [System.Runtime.InteropServices.DispId(2)]
        void Add([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] INetFwRule rule);
        
        /// <summary>
        /// The name is passed as a BSTR and selects which rule the collection removes.
        /// </summary>
        [System.Runtime.InteropServices.DispId(3)]
        void Remove([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Name);
    }
}
