/*
 * Installs and removes a Windows service for the executable that sits beside this assembly, along
 * with an inbound firewall rule for that executable. Install reads three installer context
 * parameters and writes them into a connection string in appsettings.json in the assembly's
 * folder. It then registers the service with sc.exe, adds the firewall rule and starts the
 * service, in that order. Uninstall stops and deletes the service and removes the rule by its
 * name. The firewall is reached through COM via the type-equivalent NetFwTypeLib declarations
 * below, which declare only the members these methods use.
 */
using NetFwTypeLib;
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.Json.Nodes;

namespace EltaTor.SetupAction
{

    /// <summary>
    /// RunInstaller(true) lets installer hosts such as InstallUtil or a setup project's custom
    /// actions find and run this class.
    /// </summary>
    [RunInstaller(true)]
    public class Actions : Installer
    {
        /// <summary>
        /// The parameters "Base", "User" and "Pass" must be supplied. A missing key makes the
        /// indexer return null, so ToString throws and the rest of the install does not run.
        /// </summary>
        public override void Install(IDictionary stateSaver)
        {
            // Base installation runs first, so an exception there stops all of the work below.
            base.Install(stateSaver);
            // The relative "appsettings.json" below resolves against this directory. Without this
            // line it would resolve against whatever directory the installer host started in.
            Directory.SetCurrentDirectory(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            string CurrentDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string serverName = Context.Parameters["Base"].ToString();
            string UserName = Context.Parameters["User"].ToString();
            string pass = Context.Parameters["Pass"].ToString();
            // Collapses doubled backslashes. For example, a value passed as HOST\\INST, with two
            // backslashes, becomes HOST\INST.
            serverName = serverName.Replace(@"\\", @"\");
            string JsonSettingPath = "appsettings.json";
            // Parse throws if the file is missing or is not valid JSON. If "ConnectionStrings" is
            // absent, the indexer on the next line returns null and that line throws.
            JsonNode configjson = JsonNode.Parse(File.ReadAllText(JsonSettingPath));
            // Assigning through the object indexer replaces the existing value under this key, or
            // adds the key if it is not there.
            configjson["ConnectionStrings"]["ContpaqiConnection"] = ("workstation id=PROD;packet size=4096;user id="+ UserName + ";data source=" + serverName + ";persist security info=True;password=" + pass + ";Application Name=EltaTor;Trust Server Certificate=true;");
            // The whole file is rewritten from the parsed tree, so every other setting is written
            // back with the value it was read with.
            File.WriteAllText(JsonSettingPath, configjson.ToString());
            // This builds the same full path that Path.Combine produces for the firewall rule, so
            // the service and the rule point at one executable.
            string path = CurrentDirectory + @"\EltaTor.Web.exe";
            // The create is awaited so the service exists before the start below; a failing
            // sc.exe exit code is never seen here.
            Process.Start("sc.exe", "create ServicioIdeaChatBot binPath=\"" + path + "\" start=auto DisplayName=\"Servicio de chatbot WhatsApp ContPAQi\"").WaitForExit();
            // The rule is added before the service is started, so it is already in place when the
            // service's process begins.
            CrearReglaFirewall("EltaTor", Path.Combine(CurrentDirectory, "EltaTor.Web.exe"));
            // This start is not awaited, so Install returns without knowing whether the service
            // actually started.
            Process.Start("sc.exe", "start ServicioIdeaChatBot");
        }
        /// <summary>
        /// Undoes Install in the reverse order: service first, then the firewall rule. Neither
        /// sc.exe call is awaited and their exit codes are not read.
        /// </summary>
        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);
            Directory.SetCurrentDirectory(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            Process.Start("sc.exe", "stop ServicioIdeaChatBot");
            Process.Start("sc.exe", "delete ServicioIdeaChatBot");
            EliminarRegla();
        }
        /// <summary>
        /// Adds an inbound TCP allow rule limited to the program at PathExe. If any rule with the
        /// same name already exists, it returns without creating or updating anything. An existing
        /// rule that points at a different path therefore stays as it is.
        /// </summary>
        void CrearReglaFirewall(string name, string PathExe)
        {
            INetFwPolicy2 manager = Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2")) as INetFwPolicy2;
            //Verificando si la regla existe
            foreach (INetFwRule2 rule in manager.Rules)
            {
                // string.Equals is ordinal and case-sensitive, so a rule named "eltator" would not
                // match "EltaTor". A rule with a null name simply compares as unequal.
                if (name.Equals(rule.Name))
                {
                    Console.WriteLine("la regla de Windows Firewall ({0}) ya existe. No se creara la regla", rule.Name);
                    // The early return leaves the existing rule's properties untouched.
                    return;
                }
            }
            //Create the rule instance
            var newRule = Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule")) as INetFwRule;
            // If the ProgID cannot be created or cast, the result is null and no rule is added,
            // without any error.
            if (newRule != null)
            {
                newRule.Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
                newRule.Direction = NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN;
                newRule.Enabled = true;
                // "All" applies the rule on every interface type.
                newRule.InterfaceTypes = "All";
                newRule.Name = name;
                // 6 is the IP protocol number for TCP. No port properties are set here, so only
                // the program and the protocol limit the rule.
                newRule.Protocol = 6;
                // Binding the rule to the executable path limits it to traffic received by that
                // program.
                newRule.ApplicationName = PathExe;
                // Add comes last, so the rule is registered only after all of its properties are
                // set.
                manager.Rules.Add(newRule);
            }
        }
        /// <summary>
        /// Pairs with CrearReglaFirewall only through the literal name. If the name passed in
        /// Install changes, this string must change with it.
        /// </summary>
        void EliminarRegla()
        {
            INetFwPolicy2 manager = Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2")) as INetFwPolicy2;
            // Removal is by name only, so it also removes any other rule named "EltaTor",
            // including one that creation skipped because it already existed.
            manager.Rules.Remove("EltaTor");    
        }
    }

}
namespace NetFwTypeLib
{
    /// <summary>
    /// Identifies the type of filtering that a particular rule applies to.
    ///</summary>
    [TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_RULE_DIRECTION_")]
    public enum NET_FW_RULE_DIRECTION_
    {
        /// <summary>
        /// Filter inbound traffic (receive).
        /// </summary>
        NET_FW_RULE_DIR_IN = 1,
        /// <summary>
        /// Filter outbound traffic (send).
        /// </summary>
        NET_FW_RULE_DIR_OUT,
        /// <summary>
        /// Used for validation. Do not use.
        /// </summary>
        NET_FW_RULE_DIR_MAX
    }
    /// <summary>
    /// Specifies the action that is taken when a packet matches a filter.
    /// </summary>
    [TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_ACTION_")]
    public enum NET_FW_ACTION_
    {
        /// <summary>
        /// Packets that match the filter are blocked.
        /// </summary>
        NET_FW_ACTION_BLOCK,
        /// <summary>
        /// Packets that match the filter are permitted.
        /// </summary>
        NET_FW_ACTION_ALLOW,
        /// <summary>
        /// Used for validation only. Not a valid action.
        /// </summary>
        NET_FW_ACTION_MAX
    }
    ///<summary>
    /// The INetFwPolicy2 interface represents an application firewall policy on a Windows Vista or later computer.
    ///</summary>
    [ComImport, Guid("98325047-C671-4174-8D81-DEFCD3F03186"), TypeIdentifier()]
    public interface INetFwPolicy2
    {
        /// <summary>
        /// Gets an INetFwRules object, which represents the collection of rules for the local firewall policy.
        /// </summary>
        [DispId(7)]
        INetFwRules Rules { [return: MarshalAs(UnmanagedType.Interface)][DispId(7)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
    }

    /// <summary>
    /// A type-equivalent COM declaration of the firewall rule, listing the properties that
    /// CrearReglaFirewall sets.
    /// </summary>
    [ComImport, Guid("AF230D27-BABA-4E42-ACED-F524F22CFCE2"), TypeIdentifier()]
    public interface INetFwRule
    {
        /// <summary>
        /// Takes an IP protocol number; Install sets 6.
        /// </summary>
        [DispId(5)]
        Int32 Protocol { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [DispId(5)] [param: In] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(13)]
        string InterfaceTypes { [return: MarshalAs(UnmanagedType.BStr)][DispId(13)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [DispId(13)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(14)]
        bool Enabled { [DispId(14)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [DispId(14)] [param: In] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(1)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)][DispId(1)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [DispId(1)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(3)]
        string ApplicationName { [return: MarshalAs(UnmanagedType.BStr)][DispId(3)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [DispId(3)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        /// <summary>
        /// Typed as the enum declared above, so NET_FW_RULE_DIR_IN crosses to COM as its value 1.
        /// </summary>
        [DispId(11)]
        NET_FW_RULE_DIRECTION_ Direction { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [DispId(11)] [param: In] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        /// <summary>
        /// NET_FW_ACTION_ALLOW has the value 1, because BLOCK is 0.
        /// </summary>
        [DispId(18)]
        NET_FW_ACTION_ Action { [DispId(18)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [DispId(18)] [param: In] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
    }

        /// <summary>
        /// Used as the foreach element type, so each enumerated rule is cast to this interface and
        /// its Name is read through the redeclaration below.
        /// </summary>
        [ComImport, Guid("9C27C8DA-189B-4DDE-89F7-8B39A316782C"), TypeIdentifier()]
    public interface INetFwRule2 : INetFwRule
    {
        /// <summary>
        /// Hides the base Name with the same dispatch id 1, so it reads the same property.
        /// </summary>
        [DispId(1)]
        new string Name { [return: MarshalAs(UnmanagedType.BStr)][DispId(1)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [DispId(1)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
    }

    /// <summary>
    /// Extending IEnumerable is what lets CrearReglaFirewall walk the rules with foreach.
    /// </summary>
    [ComImport, Guid("9C4C6277-5027-441E-AFAE-CA1F542DA009"), TypeIdentifier()]
    public interface INetFwRules : IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(2)]
        void Add([In][MarshalAs(UnmanagedType.Interface)] INetFwRule rule);
        /// <summary>
        /// Removes a rule by name, not by reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(3)]
        void Remove([In][MarshalAs(UnmanagedType.BStr)] string Name);
        /// <summary>
        /// -4 is the standard COM enumerator id. The custom marshaler turns the returned COM
        /// enumerator into a .NET IEnumerator.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        new IEnumerator GetEnumerator();
    }

}
