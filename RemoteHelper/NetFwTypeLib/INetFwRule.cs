/*
 * Describes a Windows Firewall rule object as a COM interface matched by GUID, exposing only its
 * name, description, application, protocol, enabled state and action. Gap placeholders fill the
 * vtable slots of members that aren't declared, so each declared accessor keeps its native
 * position and the members must stay in this order. Strings cross as BSTRs, and the DispIds also
 * allow late-bound dispatch calls.
 */
#pragma warning disable 108, 114

namespace NetFwTypeLib {


    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("AF230D27-BABA-4E42-ACED-F524F22CFCE2")]
    [System.Runtime.InteropServices.TypeIdentifier()]
    public interface INetFwRule {
        
        /// <summary>
        /// Read-write; the name is also the key that INetFwRules.Remove takes to delete a rule.
        /// </summary>
        string Name { [System.Runtime.InteropServices.DispId(1)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get; [System.Runtime.InteropServices.DispId(1)] [param: System.Runtime.InteropServices.In()] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] set; }
        
        string Description { [System.Runtime.InteropServices.DispId(2)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get; [System.Runtime.InteropServices.DispId(2)] [param: System.Runtime.InteropServices.In()] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] set; }
        
        string ApplicationName { [System.Runtime.InteropServices.DispId(3)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get; [System.Runtime.InteropServices.DispId(3)] [param: System.Runtime.InteropServices.In()] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] set; }
        
        /// <summary>
        /// Skips two native slots between ApplicationName and Protocol.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        void _VtblGap1_2();
        
        int Protocol { [System.Runtime.InteropServices.DispId(5)] get; [System.Runtime.InteropServices.DispId(5)] [param: System.Runtime.InteropServices.In()] set; }
        
        /// <summary>
        /// Skips sixteen slots, so Enabled sits at its native position after Protocol.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        void _VtblGap2_16();
        
        bool Enabled { [System.Runtime.InteropServices.DispId(14)] get; [System.Runtime.InteropServices.DispId(14)] [param: System.Runtime.InteropServices.In()] set; }
        
        /// <summary>
        /// Skips six slots before Action; reordering or dropping any gap shifts every later member
        /// onto the wrong native method.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        void _VtblGap3_6();
        
        RuleAction Action { [System.Runtime.InteropServices.DispId(18)] get; [System.Runtime.InteropServices.DispId(18)] [param: System.Runtime.InteropServices.In()] set; }
    }
}
