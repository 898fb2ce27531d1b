/*
 * Wraps the Windows network configuration COM object so callers can list adapters and components,
 * read and toggle component bindings, and install or remove components from an inf file. Every
 * instance shares one static COM object: the first constructor creates it, takes its write lock
 * when asked to, and initializes it, and Dispose on the last undisposed instance releases the lock
 * and the object. Each query asks the shared object for a locator or a component, walks the
 * returned enumerator one item at a time, copies the values into plain wrapper objects and
 * releases every COM pointer in finally blocks. Changing calls commit with Apply and pass HRESULTs
 * and COM exceptions through HandleResult and HandleComException, which set a restart flag, trace
 * tolerated codes or throw with a readable message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;

/// <summary>
/// Wrapper for the network configuration COM interfaces. Enumerates, installs and removes
/// network components and switches their bindings.
/// </summary>
public sealed partial class NetworkConfigurator : IDisposable
{
    #region Interop imports

    /// <summary>
    /// Returns the raw HRESULT instead of throwing, and the constructor checks it against zero. The
    /// created object comes back as a plain IUnknown in rReturnedComObject and is cast to the
    /// wanted interface afterwards, which performs the QueryInterface.
    /// </summary>
    [DllImport("ole32.Dll", EntryPoint = "CoCreateInstance")]
    internal static extern int CoCreateInstance(
        ref Guid clsid,
        [MarshalAs(UnmanagedType.IUnknown)] object inner,
        UInt32 context,
        ref Guid uuid,
        [MarshalAs(UnmanagedType.IUnknown)] out object rReturnedComObject);

    #endregion

    #region Private fields

    /// <summary>
    /// Shared by all instances and guarded by refLock together with refCounter; null means the
    /// object is not yet created or was already released. The public methods use it without a null
    /// check, so they must be called while at least one instance is undisposed.
    /// </summary>
    static INetCfgManager INetCfg_ = null;
    static object refLock = new object();
    /// <summary>
    /// Number of constructed instances that have not been disposed; the shared object is released
    /// when this drops back to zero. Finalization does not decrement it, only Dispose does.
    /// </summary>
    static int refCounter = 0;
    /// <summary>
    /// Per instance guard, so a second Dispose on the same instance does not decrement the shared
    /// counter again.
    /// </summary>
    bool Disposed = false;

    #endregion

    #region Const

    /// <summary>
    /// Codes that HandleComException only traces as non fatal instead of throwing. All are positive
    /// success values; 0x0004A020 is listed too, but HandleComException tests it first as the
    /// restart request, so it never reaches this table.
    /// </summary>
    internal static readonly int[] benignErrorCodes = new int[] { 0x0004A025, 0x0004A022, 0x0004A020, 0x0004A023 };

    /// <summary>
    /// Further codes that are traced rather than thrown. The unchecked casts are needed because
    /// values with the top bit set exceed int.MaxValue and only fit as negative ints, which is also
    /// how COMException.ErrorCode reports them, so the comparisons match.
    /// </summary>
    internal static readonly int[] ignoredErrorCodes = new int[] { unchecked((int)0x8004A026), unchecked((int)0x8004A028),
        unchecked((int)0x8004A022), 0x0004A024 };

    /// <summary>
    /// Messages for failure codes, filled once by the static constructor and read by GetWin32Error;
    /// a code absent here falls back to the exception's own message.
    /// </summary>
    internal static readonly Dictionary<int, string> errorMessages;
    /// <summary>
    /// Class context handed to CoCreateInstance. It is static and writable, so a change only
    /// affects the next time the shared object is created.
    /// </summary>
    internal static uint clsContext = 1;

    #endregion

    #region Initialize

    /// <summary>
    /// Runs once before the type is first used and fills errorMessages. The keys are failure
    /// HRESULTs written as unchecked casts, so they equal the negative ErrorCode values that
    /// COMException reports.
    /// </summary>
    static NetworkConfigurator()
    {
        errorMessages = new Dictionary<int, string>();

        errorMessages[unchecked((int)0x8004A020)] = ResourceStrings.GetString(-1769389791);
        errorMessages[unchecked((int)0x8004A021)] = ResourceStrings.GetString(-1769389816);
        errorMessages[unchecked((int)0x8004A024)] = ResourceStrings.GetString(-1769389737);
        errorMessages[unchecked((int)0x8004A025)] = ResourceStrings.GetString(-1769389926);
        errorMessages[unchecked((int)0x8004A027)] = ResourceStrings.GetString(-1769389836);
        errorMessages[unchecked((int)0x8004A029)] = ResourceStrings.GetString(-1769390033);
    }

    #endregion

    /// <summary>
    /// Initializes a new instance of the NetworkConfigurator class.
    /// </summary>
    public NetworkConfigurator(string clientDesc, bool regExtended)
    {
        // The check, creation, lock and initialization all run under refLock, so concurrent
        // constructors create only one COM object and no instance sees it half set up. Only the
        // first instance's clientDesc and regExtended take effect; later instances just raise the
        // counter and reuse the existing object.
        lock (refLock)
        {
            refCounter++;
            if (INetCfg_ == null)
            {
                Trace.WriteLine(ResourceStrings.GetString(-1769389969));

                // coCreate COM
                object obj;

                // A nonzero HRESULT is thrown as a Win32Exception carrying that code; INetCfg_
                // stays null in that case, so a later constructor tries the creation again.
                int ret = CoCreateInstance(ref ComGuids.ClsidNetCfg, null, clsContext, ref ComGuids.IidNetCfg, out obj);
                if (ret != 0)
                    throw new Win32Exception(ret);

                INetCfg_ = (INetCfgManager)obj;

                // open write lock
                if (regExtended)
                {
                    // The lock interface comes from casting the same COM object, which performs a
                    // QueryInterface on it rather than creating anything new.
                    INetCfgLock pWriteLock = (INetCfgLock)INetCfg_;
                    string pchDescription = null;
                    try
                    {
                        // Waits up to 5000 ms for the write lock. If another process holds it, the
                        // call throws and the holder's description is traced in the finally block.
                        pWriteLock.AcquireLock(5000, clientDesc, out pchDescription);
                    }
                    catch
                    {
                        // Undoes this instance's share, so no later instance uses the object
                        // without the lock and initialization.
                        refCounter--;
                        Marshal.ReleaseComObject(INetCfg_);
                        INetCfg_ = null;
                        throw;
                    }
                    finally
                    {
                        // pchDescription holds text only when the lock call returned one; it is
                        // traced whether the lock succeeded or threw.
                        if (!string.IsNullOrEmpty(pchDescription))
                            Trace.WriteLine(string.Format(ResourceStrings.GetString(-1769390002), pchDescription));
                    }
                }

                //initialize
                INetCfg_.Initialize(IntPtr.Zero);
            }

            // Traced on every construction, with the count already including this instance.
            Trace.WriteLine(string.Format(ResourceStrings.GetString(-1769389167), refCounter));
        }
    }

    /// <summary>
    /// Runs only for instances that were never disposed. It passes false, so the shared counter and
    /// COM object are left untouched and the instance is merely marked disposed.
    /// </summary>
    ~NetworkConfigurator()
    {
        ReleaseResources(false);
    }

    /// <summary>
    /// Only the disposing path touches shared state. When the counter reaches zero, the last
    /// instance releases the write lock and the COM object and clears the field. Example: with two
    /// live instances the first Dispose drops the counter to 1 and keeps the object, and the second
    /// drops it to 0 and releases it.
    /// </summary>
    protected void ReleaseResources(bool disposing)
    {
        if (!Disposed)
        {
            if (disposing)
            {
                lock (refLock)
                {
                    refCounter--;
                    if (refCounter == 0 && INetCfg_ != null)
                    {
                        Trace.WriteLine(ResourceStrings.GetString(-1769389098));

                        INetCfgLock pWriteLock = (INetCfgLock)INetCfg_;
                        pWriteLock.ReleaseLock();

                        System.Runtime.InteropServices.Marshal.ReleaseComObject(INetCfg_);
                        // Clearing the field sends the next constructor down the creation branch
                        // again, so a new object is created, locked and initialized.
                        INetCfg_ = null;

                        GC.Collect();
                    }

                    Trace.WriteLine(string.Format(ResourceStrings.GetString(-1769389258), refCounter));
                }
            }
        }

        // Set on both paths, so after Dispose or finalization any further call to ReleaseResources
        // does nothing.
        Disposed = true;
    }

    /// <summary>
    /// Get installed adapters list from the adapter class.
    /// </summary>
    public NetworkAdapter[] GetAdapters()
    {
        // Enumerates the components of the adapter class, keeps only those that pass the device
        // status and characteristics checks below, and returns them as wrappers. An adapter class
        // with no components yields an empty array. The enumerator, locator and current component
        // are released in the finally block even when a call throws.
        List<NetworkAdapter> adapters = new List<NetworkAdapter>();

        object obj;

        INetCfgComponentLocator locator = null;
        INetCfgComponentEnumerator enumerator = null;
        INetCfgComponent pncc = null;

        try
        {
            // Asks the shared object for a locator scoped to the adapter class GUID; the second
            // GUID selects the locator interface that is returned.
            INetCfg_.QueryInterfaceByClass(ref ComGuids.AdapterClassGuid, ref ComGuids.IidComponentLocator, out obj);
            locator = (INetCfgComponentLocator)obj;
            if (locator == null)
                throw new Exception(ResourceStrings.GetString(-1769389298));

            locator.EnumerateComponents(out obj);
            enumerator = (INetCfgComponentEnumerator)obj;
            if (enumerator == null)
                throw new Exception(ResourceStrings.GetString(-1769389205));

            // Reset moves the enumerator to its start, so the walk covers every adapter of the
            // class.
            enumerator.ResetComponents();

            int count;
            // Fetches one component per call; past the end obj comes back null and the loop stops.
            // The fetched count is not examined.
            enumerator.NextComponent(1, out obj, out count);
            pncc = (INetCfgComponent)obj;

            while (pncc != null)
            {
                string name;
                pncc.GetId(out name);

                string pnpId;
                pncc.GetPnpId(out pnpId);

                int deviceStatus;
                try
                {
                    pncc.GetDeviceStatus(out deviceStatus);
                }
                catch (COMException)
                {
                    // A device whose status cannot be read gets -1, which later causes it to be
                    // traced and skipped instead of failing the whole listing.
                    deviceStatus = -1;
                }

                int status;
                pncc.GetCharacteristics(out status);

                // fall back to the characteristics stored in the component's registry key
                if (status == 0)
                {
                    // The handle from GetRegistryKey is wrapped by RegistryHelper and the key is
                    // closed after one read. Only an int value replaces status, so a missing or
                    // non-integer value leaves it at 0, which the check below rejects.
                    IntPtr keyHandle;
                    pncc.GetRegistryKey(out keyHandle);
                    RegistryKey key = RegistryHelper.OpenKeyFromHandle(keyHandle, false);
                    object value = key.GetValue(ResourceStrings.GetString(-1769389378));
                    key.Close();
                    if (value != null && value is int)
                        status = (int)value;
                }

                // Order matters: a device with unreadable status is skipped before its
                // characteristics are looked at, so even an adapter with valid characteristics is
                // left out.
                if (deviceStatus == -1)
                {
                    Trace.WriteLine(string.Format(ResourceStrings.GetString(-1769389400), name, pnpId));
                }
                else if ((status & 127) != (int)COMPONENT_CHARACTERISTICS.NCF_VIRTUAL && (status & 127) != (int)COMPONENT_CHARACTERISTICS.NCF_PHYSICAL)
                {
                    // Reached when the low seven characteristic bits (mask 127 = 0x7F, NCF_VIRTUAL
                    // through NCF_MULTIPORT_INSTANCED_ADAPTER) equal neither exactly NCF_VIRTUAL
                    // nor exactly NCF_PHYSICAL. Example: 0x84 masks to 0x4 and is kept; 0x0C,
                    // physical and hidden, masks to 0x0C and only lands here as a trace; 0x2 also
                    // lands here.
                    Trace.WriteLine(String.Format(ResourceStrings.GetString(-1769389362), name, pnpId,
                                Enum.Format(typeof(COMPONENT_CHARACTERISTICS), status, ResourceStrings.GetString(-1769389489))));
                }
                else
                {
                    // The wrapper copies every value in its constructor, so it stays usable after
                    // pncc is released a few lines below.
                    NetworkAdapter a = new NetworkAdapter(pncc);

                    Trace.WriteLine(string.Format(ResourceStrings.GetString(-1769386569), a));

                    Trace.Indent();
                    Trace.WriteLine(string.Format(ResourceStrings.GetString(-1769386601), a.GetInfId()));
                    Trace.WriteLine(string.Format(ResourceStrings.GetString(-1769386616), a.GetClassGuid()));
                    Trace.WriteLine(string.Format(ResourceStrings.GetString(-1769386513), a.GetDisplayName()));
                    Trace.WriteLine(string.Format(ResourceStrings.GetString(-1769386560), a.GetPnpId()));
                    Trace.WriteLine(string.Format(ResourceStrings.GetString(-1769386715), a.GetDescription()));
                    Trace.WriteLine(String.Format(ResourceStrings.GetString(-1769386746),
                                Enum.Format(typeof(COMPONENT_CHARACTERISTICS), status, ResourceStrings.GetString(-1769389489))));
                    Trace.WriteLine(string.Format(ResourceStrings.GetString(-1769386627), deviceStatus));
                    Trace.Unindent();

                    adapters.Add(a);
                }

                // Each component is released before the next fetch, so at most one is held at a
                // time; setting pncc to null keeps the finally block from releasing it a second
                // time.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(pncc);
                pncc = null;
                GC.Collect();

                enumerator.NextComponent(1, out obj, out count);
                pncc = (INetCfgComponent)obj;
            }

            // The finally block still runs after this return and releases the enumerator and the
            // locator.
            return adapters.ToArray();
        }
        finally
        {
            if (pncc != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(pncc);
                pncc = null;
            }

            if (enumerator != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(enumerator);
                enumerator = null;
            }

            if (locator != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(locator);
                locator = null;
            }

            GC.Collect();
        }
    }

    /// <summary>
    /// Get installed components list together with their bindings.
    /// </summary>
    public NetworkComponent[] GetComponents()
    {
        // Walks the component class the same way GetAdapters walks adapters, but without any
        // filtering: each component is wrapped, its bindings are loaded and traced, and it is
        // added to the result.
        List<NetworkComponent> components = new List<NetworkComponent>();

        object obj;

        INetCfgComponentLocator locator = null;
        INetCfgComponentEnumerator enumerator = null;
        INetCfgComponent pncc = null;

        try
        {
            // The locator is scoped to ComponentClassGuid, so only components of that class are
            // listed here.
            INetCfg_.QueryInterfaceByClass(ref ComGuids.ComponentClassGuid, ref ComGuids.IidComponentLocator, out obj);
            locator = (INetCfgComponentLocator)obj;
            if (locator == null)
                throw new Exception(ResourceStrings.GetString(-1769386672));

            locator.EnumerateComponents(out obj);
            enumerator = (INetCfgComponentEnumerator)obj;
            if (enumerator == null)
                throw new Exception(ResourceStrings.GetString(-1769386822));

            enumerator.ResetComponents();

            int count;
            enumerator.NextComponent(1, out obj, out count);
            pncc = (INetCfgComponent)obj;

            while (pncc != null)
            {
                NetworkComponent s = new NetworkComponent(pncc);

                IBindingInterfaceEnumerator bindings = null;
                try
                {
                    // The cast queries the component for the binding control interface.
                    // EnumerateBindingInterfaces is given flag value 1, and the enumerator it
                    // returns is consumed completely by LoadBindings and released in the inner
                    // finally block.
                    IComponentBindingControl control = (IComponentBindingControl)pncc;
                    if (control != null)
                    {
                        control.EnumerateBindingInterfaces(1, out obj);
                        bindings = (IBindingInterfaceEnumerator)obj;
                        s.LoadBindings(bindings);
                    }
                }
                finally
                {
                    if (bindings != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(bindings);
                        bindings = null;
                    }

                    GC.Collect();
                }

                Trace.WriteLine(string.Format(ResourceStrings.GetString(-1769386866), s));
                Trace.Indent();
                Trace.WriteLine(string.Format(ResourceStrings.GetString(-1769386601), s.GetInfId()));
                Trace.WriteLine(string.Format(ResourceStrings.GetString(-1769386616), s.GetClassGuid()));
                Trace.WriteLine(string.Format(ResourceStrings.GetString(-1769386513), s.GetDisplayName()));
                Trace.WriteLine(string.Format(ResourceStrings.GetString(-1769386560), s.GetPnpId()));
                Trace.WriteLine(String.Format(ResourceStrings.GetString(-1769386746),
                                Enum.Format(typeof(COMPONENT_CHARACTERISTICS), s.GetCharacteristics(), ResourceStrings.GetString(-1769389489))));

                Trace.WriteLine(ResourceStrings.GetString(-1769386769));
                Trace.Indent();
                // Relies on LoadBindings having filled the array above, because GetBindings
                // returns null until it has run.
                foreach (BindingInterface binding in s.GetBindings())
                {
                    // Each binding is traced as one of two state texts followed by its name
                    // segment.
                    Trace.WriteLine(string.Format(ResourceStrings.GetString(-1769386801),
                        binding.IsEnabled() ? ResourceStrings.GetString(-1769388132) : ResourceStrings.GetString(-1769386947),
                        binding.GetName()));
                }
                Trace.Unindent();

                Trace.Unindent();

                components.Add(s);

                // The wrapper already holds copies of the component's values and bindings, so
                // releasing the COM component here does not affect the list entry.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(pncc);
                pncc = null;
                GC.Collect();

                enumerator.NextComponent(1, out obj, out count);
                pncc = (INetCfgComponent)obj;
            }

            return components.ToArray();
        }
        finally
        {
            if (pncc != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(pncc);
                pncc = null;
            }

            if (enumerator != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(enumerator);
                enumerator = null;
            }

            if (locator != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(locator);
                locator = null;
            }

            GC.Collect();
        }
    }

    /// <summary>
    /// Finds a network component by its id and loads its bindings.
    /// </summary>
    /// <returns>The component, or null if it is not installed.</returns>
    public NetworkComponent FindComponent(string componentId)
    {
        object obj;

        // A null component from FindComponentById ends the method with null instead of an
        // exception. The returned wrapper holds copied values and bindings, so releasing pncc in
        // the finally block leaves it intact.
        INetCfgComponent pncc = null;

        try
        {
            INetCfg_.FindComponentById(componentId, out obj);
            pncc = (INetCfgComponent)obj;
            if (pncc == null)
                return null;

            NetworkComponent component = new NetworkComponent(pncc);

            IBindingInterfaceEnumerator bindings = null;
            try
            {
                IComponentBindingControl control = (IComponentBindingControl)pncc;
                if (control != null)
                {
                    // Loads the bindings exactly as GetComponents does, so the result matches an
                    // entry from that listing for the same id.
                    control.EnumerateBindingInterfaces(1, out obj);
                    bindings = (IBindingInterfaceEnumerator)obj;
                    component.LoadBindings(bindings);
                }
            }
            finally
            {
                if (bindings != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(bindings);
                    bindings = null;
                }

                GC.Collect();
            }

            return component;
        }
        finally
        {
            if (pncc != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(pncc);
                pncc = null;
            }

            GC.Collect();
        }
    }

    /// <summary>
    /// Enables or disables a binding of a network component.
    /// </summary>
    public void SetBindingEnabled(string componentId, string bindingName, bool enabled, ref bool restartRequired)
    {
        // Looks up the component, walks its bindings and changes only the first one whose name
        // segment equals bindingName, then commits with Apply. A missing component throws an
        // Exception that the COMException handler below does not catch; if no binding matches,
        // nothing changes and Apply is not called.
        object obj;

        INetCfgComponent pncc = null;

        try
        {
            try
            {
                // FindComponent
                INetCfg_.FindComponentById(componentId, out obj);
                pncc = (INetCfgComponent)obj;

                if (pncc == null)
                    throw new Exception(string.Format(ResourceStrings.GetString(-1769386971), componentId));

                IBindingInterfaceEnumerator bindings = null;
                INetCfgBinding binding = null;

                try
                {
                    IComponentBindingControl control = (IComponentBindingControl)pncc;
                    if (control != null)
                    {
                        control.EnumerateBindingInterfaces(1, out obj);
                        bindings = (IBindingInterfaceEnumerator)obj;
                        // Reset starts the walk at the first binding so every binding is compared.
                        bindings.ResetBindingInterfaces();

                        int count;
                        bindings.NextBindingInterface(1, out obj, out count);
                        binding = (INetCfgBinding)obj;

                        while (binding != null)
                        {
                            string bindingPath;
                            binding.GetBindingName(out bindingPath);

                            // Binding names are split on a separator taken from ResourceStrings,
                            // and parts[1] is the text between the first and second separator, so
                            // a + sep + b + sep + c gives b. A name without the separator yields a
                            // single part, and parts[1] then throws IndexOutOfRangeException.
                            string[] parts = bindingPath.Split(new string[] { ResourceStrings.GetString(-1769389768) }, StringSplitOptions.None);
                            if (parts[1] == bindingName)
                            {
                                // Apply commits the change right away. break leaves binding set,
                                // so the finally block releases this binding.
                                binding.SetBindingEnabled(enabled);
                                HandleResult(INetCfg_.Apply(), ref restartRequired);
                                break;
                            }

                            // Non-matching bindings are released one by one before the next fetch,
                            // so only one binding is held at a time.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(binding);
                            binding = null;
                            GC.Collect();

                            bindings.NextBindingInterface(1, out obj, out count);
                            binding = (INetCfgBinding)obj;
                        }
                    }
                }
                finally
                {
                    if (binding != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(binding);
                        binding = null;
                    }

                    if (bindings != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(bindings);
                        bindings = null;
                    }

                    GC.Collect();
                }
            }
            catch (COMException ex)
            {
                // Only COM errors are mapped. A restart request sets restartRequired, and the
                // other exceptions raised in this method propagate unchanged.
                HandleComException(ex, ref restartRequired);
            }
        }
        finally
        {
            if (pncc != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(pncc);
                pncc = null;
            }

            GC.Collect();
        }
    }

    /// <summary>
    /// Installs a new network component.
    /// </summary>
    /// <param name="info">File path of the inf information file.</param>
    /// <param name="restartRequired">Set to true if the system must be restarted to complete the operation.</param>
    public void InstallComponent(string info, ref bool restartRequired)
    {
        // The inf file name is taken before PrepareInfoFile runs, and that name is what
        // InstallFromInf later receives.
        string originalInfFileName = HelperUtil.GetInfoFileName(info);

        object obj;

        INetCfgInstaller NetCfgInstaller = null;
        INetCfgComponent NetCfgComponent = null;

        try
        {
            try
            {
                // older systems need the driver files next to the system inf files
                if (Environment.OSVersion.Version.Major <= 5)
                {
                    // On major version 5 or lower, every file in the top level of the inf's
                    // directory that matches a pattern from ResourceStrings is copied,
                    // overwriting, into a folder built from an environment variable and a fixed
                    // subfolder name. Version 6 and later skip this copy entirely.
                    string infDirectory = Path.Combine(Environment.GetEnvironmentVariable(ResourceStrings.GetString(-1769386892)),
                        ResourceStrings.GetString(-1769386907));
                    string sourceDirectory = Path.GetDirectoryName(info);

                    Trace.WriteLine(string.Format(ResourceStrings.GetString(-1769386901), sourceDirectory, infDirectory));

                    foreach (string file in Directory.GetFiles(sourceDirectory, ResourceStrings.GetString(-1769386073), SearchOption.TopDirectoryOnly))
                    {
                        string target = Path.Combine(infDirectory, Path.GetFileName(file));
                        Trace.WriteLine(string.Format(ResourceStrings.GetString(-1769386069), file, target));
                        File.Copy(file, target, true);
                        Trace.WriteLine(ResourceStrings.GetString(-1769386103));
                    }
                }

                HelperUtil.PrepareInfoFile(info);

                Trace.WriteLine(string.Format(ResourceStrings.GetString(-1769385992), originalInfFileName));

                // The installer is requested for ComponentClassGuid, so this method installs
                // components into that class only.
                INetCfg_.QueryInterfaceByClass(ref ComGuids.ComponentClassGuid, ref ComGuids.IidNetCfgInstaller, out obj);
                NetCfgInstaller = (INetCfgInstaller)obj;
                if (NetCfgInstaller == null)
                    throw new Exception(ResourceStrings.GetString(-1769386035));

                // The interface takes the options as a raw pointer, so the struct is copied into
                // HGlobal memory. All reference fields are null, so StructureToPtr allocates no
                // nested unmanaged strings and freeing the block releases everything it allocated.
                ComponentInstallOptions options = new ComponentInstallOptions();
                options.ComponentKind = OwnerType.User;
                options.owner = null;
                options.path = null;
                options.section = null;
                options.description = null;
                options.silent = false;

                IntPtr optionsPtr = Marshal.AllocHGlobal(Marshal.SizeOf(options));
                try
                {
                    Marshal.StructureToPtr(options, optionsPtr, false);
                    // InstallFromInf returns its HRESULT, which is checked here. A failure throws,
                    // as COMException for codes with no managed mapping, and reaches the catch
                    // below; the restart code sets the flag. The new component in obj is kept only
                    // so the outer finally block can release it.
                    HandleResult(NetCfgInstaller.InstallFromInf(originalInfFileName, optionsPtr, 2, 0, null, null, out obj), ref restartRequired);
                    NetCfgComponent = (INetCfgComponent)obj;
                }
                finally
                {
                    // Freed whether or not the install threw, and only after the call has finished
                    // reading it.
                    Marshal.FreeHGlobal(optionsPtr);
                }

                // Apply commits the install. A restart request is a success code, which
                // HandleResult turns into the flag.
                HandleResult(INetCfg_.Apply(), ref restartRequired);

                Trace.WriteLine(ResourceStrings.GetString(-1769386103));
            }
            catch (COMException ex)
            {
                // COM failures from InstallFromInf or Apply are mapped here. Tolerated codes end
                // the method normally, and any other code throws an Exception that keeps the
                // original as its inner exception.
                HandleComException(ex, ref restartRequired);
            }
        }
        finally
        {
            if (NetCfgComponent != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(NetCfgComponent);
                NetCfgComponent = null;
            }

            if (NetCfgInstaller != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(NetCfgInstaller);
                NetCfgInstaller = null;
            }

            GC.Collect();
        }
    }

    /// <summary>
    /// Removes a network component.
    /// </summary>
    /// <param name="component">The id of the component.</param>
    /// <param name="restartRequired">Set to true if the system must be restarted to complete the operation.</param>
    public void RemoveComponent(string component, ref bool restartRequired)
    {
        // Finds the component by id, gets an installer for the component's own setup class,
        // removes the component and commits with Apply. A missing component throws an Exception
        // that the COMException handler below does not catch.
        object obj;

        INetCfgComponentLocator locator = null;
        INetCfgComponent pncc = null;

        try
        {
            try
            {
                INetCfg_.FindComponentById(component, out obj);
                pncc = (INetCfgComponent)obj;
                if (pncc == null)
                    throw new Exception(string.Format(ResourceStrings.GetString(-1769386971), component));

                Guid classGuid;
                // The locator is looked up by the component's setup class GUID.
                pncc.GetClassGuid(out classGuid);

                INetCfg_.QueryInterfaceByClass(ref classGuid, ref ComGuids.IidComponentLocator, out obj);
                locator = (INetCfgComponentLocator)obj;
                if (locator == null)
                    throw new Exception(ResourceStrings.GetString(-1769386220));

                // The installer comes from casting the locator, which is a QueryInterface on the
                // same COM object. It shares the locator's runtime wrapper, so releasing locator
                // in the finally block covers it as well.
                INetCfgInstaller installer = (INetCfgInstaller)locator;
                if (installer == null)
                    throw new Exception(ResourceStrings.GetString(-1769386035));

                ComponentInstallOptions options = new ComponentInstallOptions();
                options.ComponentKind = OwnerType.User;
                options.owner = null;
                options.path = null;
                options.section = null;
                options.description = null;
                options.silent = false;

                IntPtr optionsPtr = Marshal.AllocHGlobal(Marshal.SizeOf(options));
                try
                {
                    Marshal.StructureToPtr(options, optionsPtr, false);
                    // RemoveComponentObject returns its HRESULT, which is checked the same way as
                    // InstallFromInf's. No references buffer is passed.
                    HandleResult(installer.RemoveComponentObject(pncc, optionsPtr, IntPtr.Zero), ref restartRequired);
                }
                finally
                {
                    Marshal.FreeHGlobal(optionsPtr);
                }

                // The removal only takes effect once Apply commits it, and a restart request from
                // either call sets the flag.
                HandleResult(INetCfg_.Apply(), ref restartRequired);
            }
            catch (COMException ex)
            {
                HandleComException(ex, ref restartRequired);
            }
        }
        finally
        {
            if (pncc != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(pncc);
                pncc = null;
            }

            if (locator != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(locator);
                locator = null;
            }

            GC.Collect();
        }
    }

    /// <summary>
    /// Handles COM exceptions of the network configuration. A restart request sets the flag,
    /// known lock and non fatal codes are only traced, anything else is rethrown as Exception
    /// with a readable message.
    /// </summary>
    /// <param name="ex">COMException</param>
    /// <param name="restartRequired">Set to true if the system must be restarted.</param>
    /// <exception cref="System.Exception"/>
    private static void HandleComException(COMException ex, ref bool restartRequired)
    {
        // restart required
        if (ex.ErrorCode == 0x0004A020)
        {
            restartRequired = true;

            return;
        }

        // The checks run in order: restart code, then benignErrorCodes, then ignoredErrorCodes,
        // and the first match returns. Example: 0x8004A026 matches only the ignored table, so it
        // is traced and the caller carries on as if the call had succeeded.
        if (Array.IndexOf(benignErrorCodes, ex.ErrorCode) >= 0)
        {
            Trace.WriteLine(String.Format(ResourceStrings.GetString(-1769386126), ex.ErrorCode));

            return;
        }

        if (Array.IndexOf(ignoredErrorCodes, ex.ErrorCode) >= 0)
        {
            Trace.WriteLine(String.Format(ResourceStrings.GetString(-1769386317), ex.ErrorCode));

            return;
        }

        // Any other code becomes a plain Exception with the text from GetWin32Error and the
        // COMException as InnerException. Example: 0x8004A020 is in neither table and has an
        // errorMessages entry, so that entry becomes the message.
        string winError = GetWin32Error(ex);

        throw new Exception(winError, ex);
    }

    /// <summary>
    /// Throws a failure code as the interop layer would. A restart request is a success code, which
    /// the interop layer drops, so it sets the flag here.
    /// </summary>
    /// <param name="hr">The HRESULT of the call.</param>
    /// <param name="restartRequired">Set to true if the system must be restarted.</param>
    private static void HandleResult(int hr, ref bool restartRequired)
    {
        // ThrowExceptionForHR throws only for failure HRESULTs, which are negative, and returns
        // for success codes, so a positive code such as 0x0004A020 gets past it and sets the flag.
        // Example: 0 passes and leaves the flag alone; 0x8004A024 throws a COMException.
        Marshal.ThrowExceptionForHR(hr);
        if (hr == 0x0004A020)
            restartRequired = true;
    }

    /// <summary>
    /// Generates the exception description for a COM exception.
    /// </summary>
    /// <param name="ex">The COMException.</param>
    /// <returns>The known message for the error code, otherwise the exception message.</returns>
    private static string GetWin32Error(COMException ex)
    {
        // A known code returns its prepared message; an unknown code returns the text the
        // COMException already carries.
        if (errorMessages.ContainsKey(ex.ErrorCode))
            return errorMessages[ex.ErrorCode];

        return ex.Message;
    }

    #region IDisposable Members

    /// <summary>
    /// Lowers the shared count through ReleaseResources and suppresses the finalizer, because the
    /// finalizer would only mark the already disposed instance again.
    /// </summary>
    public void Dispose()
    {
        ReleaseResources(true);
        GC.SuppressFinalize(this);
    }

    #endregion

    #region Common wrapper classes

    /// <summary>
    /// Describes a binding of a network component.
    /// </summary>
    public sealed class BindingInterface
    {
        /// <summary>
        /// Set only through the internal setters by LoadBindings, so outside code reads a snapshot
        /// taken at enumeration time that does not follow later changes to the binding.
        /// </summary>
        string name;
        bool enabled;

        public BindingInterface()
        {
        }

        /// <summary>
        /// Returns the binding name.
        /// </summary>
        public string GetName()
        {
            return name;
        }

        internal void SetName(string value)
        {
            name = value;
        }

        /// <summary>
        /// Returns 'true' if the binding is enabled.
        /// </summary>
        public bool IsEnabled()
        {
            return enabled;
        }

        internal void SetEnabled(bool value)
        {
            enabled = value;
        }
    }

    /// <summary>
    /// Describes an installed network component and its bindings.
    /// </summary>
    public sealed class NetworkComponent
    {
        /// <summary>
        /// Values copied from the COM component at construction; bindings stays null until
        /// LoadBindings runs.
        /// </summary>
        string infId;
        Guid classGuid;
        string displayName;
        string pnpId;
        int characteristics;
        BindingInterface[] bindings;

        /// <summary>
        /// Copies every property in one pass so the wrapper outlives the COM component it was built
        /// from. The display name field is filled from GetId.
        /// </summary>
        internal NetworkComponent(INetCfgComponent component)
        {
            string value;
            component.GetPnpId(out value);
            SetPnpId(value);

            component.GetInfId(out value);
            SetInfId(value);

            Guid guid;
            component.GetClassGuid(out guid);
            SetClassGuid(guid);

            component.GetId(out value);
            SetDisplayName(value);

            int status;
            component.GetCharacteristics(out status);
            SetCharacteristics(status);
        }

        public string GetInfId()
        {
            return infId;
        }

        internal void SetInfId(string value)
        {
            infId = value;
        }

        public Guid GetClassGuid()
        {
            return classGuid;
        }

        internal void SetClassGuid(Guid value)
        {
            classGuid = value;
        }

        public string GetDisplayName()
        {
            return displayName;
        }

        internal void SetDisplayName(string value)
        {
            displayName = value;
        }

        public string GetPnpId()
        {
            return pnpId;
        }

        internal void SetPnpId(string value)
        {
            pnpId = value;
        }

        public int GetCharacteristics()
        {
            return characteristics;
        }

        internal void SetCharacteristics(int value)
        {
            characteristics = value;
        }

        public BindingInterface[] GetBindings()
        {
            return bindings;
        }

        internal void SetBindings(BindingInterface[] value)
        {
            bindings = value;
        }

        /// <summary>
        /// Returns 'true' if the component is a filter.
        /// </summary>
        public bool IsFilter()
        {
            // True when either filter bit is set. Example: characteristics 0x40004 contain
            // NCF_LW_FILTER (0x40000) and return true, while 0x4 returns false.
            return (GetCharacteristics() & (int)COMPONENT_CHARACTERISTICS.NCF_FILTER) != 0 ||
                (GetCharacteristics() & (int)COMPONENT_CHARACTERISTICS.NCF_LW_FILTER) != 0;
        }

        public override string ToString()
        {
            // The trace lines in GetComponents format the component through this, so they show its
            // PnP id.
            return GetPnpId();
        }

        /// <summary>
        /// Returns the binding with the given name, or null.
        /// </summary>
        public BindingInterface FindBinding(string name)
        {
            // Linear search that returns the first exact, case-sensitive match, or null when none
            // matches. It requires loaded bindings, because GetBindings is null before
            // LoadBindings.
            foreach (BindingInterface binding in GetBindings())
            {
                if (binding.GetName() == name)
                    return binding;
            }

            return null;
        }

        /// <summary>
        /// Rebuilds the bindings array from the enumerator and replaces any earlier array only
        /// after the whole walk has succeeded. If a call throws, the previous array stays in place
        /// and the current binding is released in the finally block. The enumerator itself remains
        /// owned by the caller.
        /// </summary>
        internal void LoadBindings(IBindingInterfaceEnumerator enumerator)
        {
            INetCfgBinding binding = null;

            try
            {
                List<BindingInterface> list = new List<BindingInterface>();

                enumerator.ResetBindingInterfaces();

                object obj;
                int count;
                enumerator.NextBindingInterface(1, out obj, out count);
                binding = (INetCfgBinding)obj;

                while (binding != null)
                {
                    string bindingPath;
                    binding.GetBindingName(out bindingPath);

                    // Uses the same split as SetBindingEnabled, so the names stored here are the
                    // ones that method compares against bindingName.
                    string[] parts = bindingPath.Split(new string[] { ResourceStrings.GetString(-1769389768) }, StringSplitOptions.None);
                    string name = parts[1];
                    // GetBindingState returns its raw HRESULT, so 0 counts as enabled and every
                    // other value, failures included, counts as disabled.
                    bool enabled = binding.GetBindingState() == 0;

                    // The name and state are already copied, so the binding is released before the
                    // item is built.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(binding);
                    binding = null;
                    GC.Collect();

                    BindingInterface item = new BindingInterface();
                    item.SetName(name);
                    item.SetEnabled(enabled);
                    list.Add(item);

                    enumerator.NextBindingInterface(1, out obj, out count);
                    binding = (INetCfgBinding)obj;
                }

                SetBindings(list.ToArray());
            }
            finally
            {
                if (binding != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(binding);
                    binding = null;
                }
            }
        }
    }

    /// <summary>
    /// Describes an installed network adapter.
    /// </summary>
    public sealed class NetworkAdapter
    {
        string infId;
        Guid classGuid;
        string displayName;
        string pnpId;
        string description;

        /// <summary>
        /// Follows the same copy pattern as NetworkComponent but stores the description instead of
        /// characteristics and bindings.
        /// </summary>
        internal NetworkAdapter(INetCfgComponent component)
        {
            string value;
            component.GetPnpId(out value);
            SetPnpId(value);

            component.GetInfId(out value);
            SetInfId(value);

            Guid guid;
            component.GetClassGuid(out guid);
            SetClassGuid(guid);

            component.GetId(out value);
            SetDisplayName(value);

            component.GetDescription(out value);
            SetDescription(value);
        }

        public string GetInfId()
        {
            return infId;
        }

        internal void SetInfId(string value)
        {
            infId = value;
        }

        public Guid GetClassGuid()
        {
            return classGuid;
        }

        internal void SetClassGuid(Guid value)
        {
            classGuid = value;
        }

        public string GetDisplayName()
        {
            return displayName;
        }

        internal void SetDisplayName(string value)
        {
            displayName = value;
        }

        public string GetPnpId()
        {
            return pnpId;
        }

        internal void SetPnpId(string value)
        {
            pnpId = value;
        }

        public string GetDescription()
        {
            return description;
        }

        internal void SetDescription(string value)
        {
            description = value;
        }

        public override string ToString()
        {
            return GetPnpId();
        }
    }

    #endregion

    #region Interop declaration

    /// <summary>
    /// The fields are static but not readonly because they are passed by ref to the COM calls,
    /// which C# forbids for readonly fields outside the static constructor. The first four are
    /// parsed from ResourceStrings when the class initializes, so a malformed string makes that
    /// initialization throw.
    /// </summary>
    internal static class ComGuids
    {
        internal static Guid ClsidNetCfg = new Guid(ResourceStrings.GetString(-1769388460));
        internal static Guid IidNetCfg = new Guid(ResourceStrings.GetString(-1769389637));
        internal static Guid IidComponentLocator = new Guid(ResourceStrings.GetString(-1769389682));
        internal static Guid IidNetCfgInstaller = new Guid(ResourceStrings.GetString(-1769389611));

        internal static Guid AdapterClassGuid = new Guid("4d36e972-e325-11ce-bfc1-08002be10318");
        internal static Guid ProtocolClassGuid = new Guid("4d36e973-e325-11ce-bfc1-08002be10318");
        internal static Guid ComponentClassGuid = new Guid("4d36e974-e325-11ce-bfc1-08002be10318");
        internal static Guid ClientClassGuid = new Guid("4d36e975-e325-11ce-bfc1-08002be10318");
    }

    /// <summary>
    /// For every interface below, the declaration order fixes the vtable slot each method calls, so
    /// methods must not be reordered, removed or inserted. Methods without PreserveSig throw on
    /// failure HRESULTs and drop success codes, while PreserveSig methods return the HRESULT to the
    /// caller.
    /// </summary>
    [Guid("C0E8AE9F-306E-11D1-AACF-00805FC1270E")]
    [ComVisible(true),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface INetCfgLock
    {
        /// <summary>
        /// The timeout is marshalled as a 32-bit value, the native DWORD.
        /// </summary>
        void AcquireLock([In][MarshalAs(UnmanagedType.U4)] uint timeout,
            [In][MarshalAs(UnmanagedType.LPWStr)] string clientDescription,
            [MarshalAs(UnmanagedType.LPWStr)] out string lockHolder);

        /// <summary>
        /// Called by ReleaseResources just before the shared object is released.
        /// </summary>
        void ReleaseLock();

        void GetLockHolder([Out][MarshalAs(UnmanagedType.LPWStr)] string lockHolder);
    }

    [Guid("C0E8AE90-306E-11D1-AACF-00805FC1270E")]
    [ComVisible(true),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface INetCfgClassEnumerator
    {
        void NextClass([In][MarshalAs(UnmanagedType.U4)] int count,
            [MarshalAs(UnmanagedType.IUnknown)] out object item,
            [MarshalAs(UnmanagedType.U4)] out int fetched);

        void SkipClasses([In][MarshalAs(UnmanagedType.U4)] int count);

        void ResetClasses();

        void CloneClasses([MarshalAs(UnmanagedType.IUnknown)] out object clone);
    }

    [Guid("C0E8AE94-306E-11D1-AACF-00805FC1270E")]
    [ComVisible(true),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IComponentProperties
    {
        void GetDisplayText([MarshalAs(UnmanagedType.LPWStr)] out string text);

        void GetPropertyUi([MarshalAs(UnmanagedType.IUnknown)] out object ui);

        void GetNotifyObject([MarshalAs(UnmanagedType.IUnknown)] out object notifyObject);
    }

    [Guid("C0E8AE91-306E-11D1-AACF-00805FC1270E")]
    [ComVisible(true),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBindingInterfaceEnumerator
    {
        /// <summary>
        /// Every shown caller requests one binding at a time and treats a null item as the end of
        /// the walk.
        /// </summary>
        void NextBindingInterface([In][MarshalAs(UnmanagedType.U4)] int count,
            [MarshalAs(UnmanagedType.IUnknown)] out object item,
            [MarshalAs(UnmanagedType.U4)] out int fetched);

        void SkipBindingInterfaces([In][MarshalAs(UnmanagedType.U4)] int count);

        void ResetBindingInterfaces();

        void CloneBindingInterfaces([MarshalAs(UnmanagedType.IUnknown)] out object clone);
    }

    [Guid("C0E8AE9E-306E-11D1-AACF-00805FC1270E")]
    [ComVisible(true),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IComponentBindingControl
    {
        void AttachBindingObserver([In][MarshalAs(UnmanagedType.IUnknown)] object observer);

        void DetachBindingObserver([In][MarshalAs(UnmanagedType.IUnknown)] object observer);

        [PreserveSig]
        int NotifyBindingChanged([In][MarshalAs(UnmanagedType.U4)] int changeFlags,
            [In][MarshalAs(UnmanagedType.LPWStr)] string bindingName);

        [PreserveSig]
        int CanBind([In][MarshalAs(UnmanagedType.IUnknown)] object component);

        [PreserveSig]
        int CanUnbind([In][MarshalAs(UnmanagedType.IUnknown)] object component);

        void EnumerateBindingInterfaces([In][MarshalAs(UnmanagedType.U4)] int flags,
            [MarshalAs(UnmanagedType.IUnknown)] out object enumerator);

        void BindTo([In][MarshalAs(UnmanagedType.IUnknown)] object p1,
            [In][MarshalAs(UnmanagedType.IUnknown)] object p2);

        void UnbindFrom([In][MarshalAs(UnmanagedType.IUnknown)] object p1,
            [In][MarshalAs(UnmanagedType.IUnknown)] object p2);
    }

    [Guid("C0E8AE9D-306E-11D1-AACF-00805FC1270E")]
    [ComVisible(true),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface INetCfgInstaller
    {
        void OpenComponent([In] IntPtr p1, [In] IntPtr p2,
            [MarshalAs(UnmanagedType.IUnknown)] out object component);

        /// <summary>
        /// Returns its HRESULT so InstallComponent can see the restart code; component receives the
        /// newly installed component.
        /// </summary>
        [PreserveSig]
        int InstallFromInf([In][MarshalAs(UnmanagedType.LPWStr)] string infId,
            [In] IntPtr options,
            [In][MarshalAs(UnmanagedType.U4)] int setupFlags,
            [In][MarshalAs(UnmanagedType.U4)] int upgradeFromBuild,
            [In][MarshalAs(UnmanagedType.LPWStr)] string answerFile,
            [In][MarshalAs(UnmanagedType.LPWStr)] string answerSections,
            [MarshalAs(UnmanagedType.IUnknown)] out object component);

        /// <summary>
        /// Returns its HRESULT so RemoveComponent can see the restart code.
        /// </summary>
        [PreserveSig]
        int RemoveComponentObject([Out][MarshalAs(UnmanagedType.IUnknown)] object component,
            [In] IntPtr options,
            [Out] IntPtr references);
    }

    [Guid("C0E8AE96-306E-11D1-AACF-00805FC1270E")]
    [ComVisible(true),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface INetCfgBinding
    {
        void AddBindingTarget([In][MarshalAs(UnmanagedType.IUnknown)] object target);

        void RemoveBindingTarget([In][MarshalAs(UnmanagedType.IUnknown)] object target);

        /// <summary>
        /// Returns the raw HRESULT that LoadBindings compares with zero.
        /// </summary>
        [PreserveSig]
        int GetBindingState();

        void SetBindingEnabled([MarshalAs(UnmanagedType.Bool)] bool enabled);

        void GetBindingName([MarshalAs(UnmanagedType.LPWStr)] out string name);

        void GetBindingOwner([MarshalAs(UnmanagedType.IUnknown)] out object owner);

        void GetBindingFlags([MarshalAs(UnmanagedType.U4)] out int flags);

        void GetBindingPath([MarshalAs(UnmanagedType.IUnknown)] out object path);
    }

    [Guid("C0E8AE98-306E-11D1-AACF-00805FC1270E")]
    [ComVisible(true),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface INetCfgRegistryAccess
    {
        void SetRegistryDword([In][MarshalAs(UnmanagedType.LPWStr)] string key,
            [In][MarshalAs(UnmanagedType.LPWStr)] string valueName,
            [In][MarshalAs(UnmanagedType.U4)] int value);

        void SetRegistryString([In][MarshalAs(UnmanagedType.LPWStr)] string key,
            [In][MarshalAs(UnmanagedType.LPWStr)] string valueName,
            [In][MarshalAs(UnmanagedType.LPWStr)] string value);

        void SetRegistryBool([In][MarshalAs(UnmanagedType.LPWStr)] string key,
            [In][MarshalAs(UnmanagedType.LPWStr)] string valueName,
            [MarshalAs(UnmanagedType.Bool)] bool value);

        void DeleteRegistryValue([In][MarshalAs(UnmanagedType.LPWStr)] string key,
            [In][MarshalAs(UnmanagedType.LPWStr)] string valueName,
            [In][MarshalAs(UnmanagedType.LPWStr)] string value);
    }

    [Guid("C0E8AE93-306E-11D1-AACF-00805FC1270E")]
    [ComVisible(true),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface INetCfgManager
    {
        /// <summary>
        /// Called once by the first constructor with IntPtr.Zero, after the optional write lock.
        /// </summary>
        void Initialize(IntPtr reserved);

        void Uninitialize();

        /// <summary>
        /// Returns its HRESULT, so the restart code, a success value that would otherwise be
        /// dropped, reaches HandleResult.
        /// </summary>
        [PreserveSig]
        int Apply();

        void Cancel();

        void QueryInterfaceByGuid([In] ref Guid iid,
            [MarshalAs(UnmanagedType.IUnknown)] out object result);

        /// <summary>
        /// Without PreserveSig a failure throws COMException, while a success code with no
        /// component leaves the out value null, which FindComponent, SetBindingEnabled and
        /// RemoveComponent check.
        /// </summary>
        void FindComponentById([In][MarshalAs(UnmanagedType.LPWStr)] string componentId,
            [MarshalAs(UnmanagedType.IUnknown)] out object component);

        /// <summary>
        /// Returns a plain IUnknown that callers cast to the locator or installer interface they
        /// asked for by iid.
        /// </summary>
        void QueryInterfaceByClass([In] ref Guid classGuid,
            ref Guid iid,
            [MarshalAs(UnmanagedType.IUnknown)] out object result);
    }

    [Guid("C0E8AE99-306E-11D1-AACF-00805FC1270E")]
    [ComVisible(true),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface INetCfgComponent
    {
        void GetId([MarshalAs(UnmanagedType.LPWStr)] out string id);

        void SetId([In][MarshalAs(UnmanagedType.LPWStr)] string id);

        void GetBindName([MarshalAs(UnmanagedType.LPWStr)] out string bindName);

        void GetInfId([MarshalAs(UnmanagedType.LPWStr)] out string infId);

        void GetCharacteristics([MarshalAs(UnmanagedType.U4)] out int characteristics);

        void GetClassGuid(out Guid classGuid);

        void GetDescription([MarshalAs(UnmanagedType.LPWStr)] out string description);

        void GetInstanceGuid(out Guid instanceGuid);

        void GetPnpId([MarshalAs(UnmanagedType.LPWStr)] out string pnpId);

        void GetDeviceStatus([MarshalAs(UnmanagedType.U4)] out int status);

        void GetRegistryKey([MarshalAs(UnmanagedType.SysInt)] out IntPtr key);

        void SetOpaqueParameter([In] IntPtr p1,
            [In][MarshalAs(UnmanagedType.U4)] int p2,
            [In][MarshalAs(UnmanagedType.IUnknown)] object p3);
    }

    [Guid("C0E8AE92-306E-11D1-AACF-00805FC1270E")]
    [ComVisible(true),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface INetCfgComponentEnumerator
    {
        /// <summary>
        /// Every shown caller requests one component at a time and treats a null item as the end of
        /// the walk.
        /// </summary>
        void NextComponent([In][MarshalAs(UnmanagedType.U4)] int count,
            [MarshalAs(UnmanagedType.IUnknown)] out object item,
            [MarshalAs(UnmanagedType.U4)] out int fetched);

        void SkipComponents([In][MarshalAs(UnmanagedType.U4)] int count);

        void ResetComponents();

        void CloneComponents([MarshalAs(UnmanagedType.IUnknown)] out object clone);
    }

    /// <summary>
    /// Uses the default sequential layout: the field order and the I4, IUnknown, LPWStr and Bool
    /// marshalling define the native block that StructureToPtr writes, so fields must not be
    /// reordered or retyped.
    /// </summary>
    internal struct ComponentInstallOptions
    {
        [MarshalAs(UnmanagedType.I4)]
        internal OwnerType ComponentKind;

        [MarshalAs(UnmanagedType.IUnknown)]
        internal object owner;

        [MarshalAs(UnmanagedType.LPWStr)]
        internal string path;

        [MarshalAs(UnmanagedType.LPWStr)]
        internal string section;

        [MarshalAs(UnmanagedType.LPWStr)]
        internal string description;

        [MarshalAs(UnmanagedType.Bool)]
        internal bool silent;
    }

    [Guid("C0E8AE97-306E-11D1-AACF-00805FC1270E")]
    [ComVisible(true),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface INetCfgComponentLocator
    {
        void FindComponentByName([In][MarshalAs(UnmanagedType.LPWStr)] string name,
            [MarshalAs(UnmanagedType.IUnknown)] out object component);

        void EnumerateComponents([MarshalAs(UnmanagedType.IUnknown)] out object enumerator);
    }

    /// <summary>
    /// Bit values combine with OR. GetAdapters masks them with 127, the bits 0x1 through 0x40, and
    /// the trace lines render combined values through Enum.Format.
    /// </summary>
    [Flags]
    internal enum COMPONENT_CHARACTERISTICS : int
    {
        NCF_VIRTUAL                     = 0x1,
        NCF_SOFTWARE_ENUMERATED         = 0x2,
        NCF_PHYSICAL                    = 0x4,
        NCF_HIDDEN                      = 0x8,
        NCF_NO_SERVICE                  = 0x10,
        NCF_NOT_USER_REMOVABLE          = 0x20,
        NCF_MULTIPORT_INSTANCED_ADAPTER = 0x40,
        NCF_HAS_UI                      = 0x80,
        NCF_SINGLE_INSTANCE             = 0x100,
        NCF_FILTER                      = 0x400,
        NCF_DONTEXPOSELOWER             = 0x1000,
        NCF_HIDE_BINDING                = 0x2000,
        NCF_NDIS_PROTOCOL               = 0x4000,
        NCF_FIXED_BINDING               = 0x20000,
        NCF_LW_FILTER                   = 0x40000
    }

    #endregion
}
