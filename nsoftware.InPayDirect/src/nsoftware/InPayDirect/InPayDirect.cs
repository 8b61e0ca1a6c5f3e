/*
 * Wraps two engine-side object types in public classes with their own collection and enumerator
 * types, and supplies a license provider and a type editor. The wrappers forward each property to
 * a backing object and rethrow its EngineException as the public exception type. Each list shares
 * a caller-supplied untyped IList that holds core objects; it unwraps values on the way in and
 * builds a new wrapper around the same core on every read. So two reads of list[0] give different
 * wrapper objects over one shared core. The license provider prefers a key saved in the
 * LicenseContext at runtime and otherwise fetches one and saves it into the context.
 */
namespace nsoftware.InPayDirect {
  using System;
  using System.Collections;
  using System.ComponentModel;
  using System.Runtime.InteropServices;
  using System.Text;
  using System.Windows.Forms;
  using PaymentGateway;

  /// <summary>The default licensing for a component.</summary>
  internal sealed class TsysterminalmgrExtraValues : LicenseProvider {
    /// <summary>
    /// A null context gives no license. In Runtime mode a saved key, if found, becomes the license
    /// and is copied onto the component, which must then be a non-null Tsysterminalmgr or the cast
    /// and assignment throw. Otherwise a key is fetched and saved, and a license with no data is
    /// returned.
    /// </summary>
    public override License GetLicense(LicenseContext context, Type type, Object instance, bool allowExceptions) {
      int di = 0;
      LicenseData l = null;
      if (null == context) {
        return null;
      }
      if (LicenseUsageMode.Runtime == context.UsageMode) {
        string key = null;
        try {
          // Security and URI format errors from the lookup are swallowed, so an unreadable saved
          // key is handled exactly like a missing one.
          key = context.GetSavedLicenseKey(type, null);
        } catch (System.Security.SecurityException) {
        } catch (System.UriFormatException) {
        }
        if (null != key) {
          // Appending '\0' makes the byte array NUL-terminated; for example key "AB" becomes the
          // three bytes 0x41 0x42 0x00 under an ASCII-compatible Encoding.Default.
          l = new LicenseData(Encoding.Default.GetBytes(key+'\0'));
          Tsysterminalmgr c = (Tsysterminalmgr)instance;
          c.RuntimeLicense = key;
        }
        if (null != l) {
          return l;
        }
      }
      // Every path that reaches here still has l null: either the mode is not Runtime or no saved
      // key was found.
      if (null == l) {
        string key = null;
        try {
          // Any exception from the lookup is discarded and leaves key null, so nothing is saved;
          // di is passed by reference and is not read afterwards.
          key = LicenseHelper.GetRuntimeKey(73, type, ref di);
        } catch (Exception) {
        }
        if (null != key) {
          // Saving the key lets a later GetSavedLicenseKey call on the same context return it.
          context.SetSavedLicenseKey(type, key);
        }
      }
      // The method returns a license object even when no key was found, so null comes back only
      // for a null context.
      return new LicenseData(null);
    }
  }

  /// <summary>Saved key type editor.</summary>
  [ComVisible(false)]
  public class AboutTsysterminalmgrTypeEditor : TypeEditorBase {
    /// <summary>
    /// The number and all three arguments are passed unchanged to the inherited helper, and its
    /// result is returned as the edited value.
    /// </summary>
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
      return I(73, context, provider, value);
    }
  }

  /// <summary>Key Details.</summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class KeyDetails : ICloneable, IDisposable, IDescriptiveProps {
    /// <summary>
    /// Every property reads this object. Dispose sets it to null, and after that each getter throws
    /// NullReferenceException, which the EngineException handlers do not convert.
    /// </summary>
    private KeyDetailsCore obj = null;

    /// <summary>
    /// The public constructor owns a fresh core. The internal one below shares the given core
    /// without copying, which is how list elements get wrapped.
    /// </summary>
    public KeyDetails() {
      obj = new KeyDetailsCore();
    }

    internal KeyDetails(KeyDetailsCore obj) {
      this.obj = obj;
    }

    /// <summary>
    /// Returns the live core itself, so lists store the same object the wrapper reads from.
    /// </summary>
    internal KeyDetailsCore Unwrap() {
      return obj;
    }

    /// <summary>The CheckSum of the EMV Public Key.</summary>
    
    [DefaultValue("")]
    public string CheckSum {
      // Each getter has the same shape: engine errors become the public exception type and any
      // other exception passes through unchanged. The class has no setters, so values come only
      // from the core.
      get {
        try {
          return obj.GetChecksum();
        } catch (EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }

    /// <summary>The Expiration Date (YYMMDD) of the EMV Public Key.</summary>
    
    [DefaultValue("")]
    public string ExpDate {
      get {
        try {
          return obj.GetExpirationDate();
        } catch (EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }

    /// <summary>The Exponent of the EMV Public Key.</summary>
    
    [DefaultValue("")]
    public string Exponent {
      get {
        try {
          return obj.GetExponent();
        } catch (EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }

    /// <summary>Allow fallback to track data when the payment card fails to read due to an EMV chip issue.</summary>
    
    [DefaultValue(false)]
    public bool FallbackAllowed {
      get {
        try {
          return obj.IsFallbackAllowed();
        } catch (EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }

    /// <summary>The Index Number of the EMV Public Key.</summary>
    
    [DefaultValue("0")]
    public string Index {
      get {
        try {
          return obj.GetKeyIndex();
        } catch (EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }

    /// <summary>The Modulus of the EMV Public Key.</summary>
    
    [DefaultValue("")]
    public string Modulus {
      get {
        try {
          return obj.GetModulus();
        } catch (EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }

    /// <summary>The RID of the EMV Public Key.</summary>
    
    [DefaultValue("")]
    public string RID {
      get {
        try {
          return obj.GetRid();
        } catch (EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }

    /// <summary>
    /// Calling it twice is harmless. A wrapper taken from a KeyDetailsList shares its core with the
    /// list, so disposing that wrapper also disposes the element the list still holds.
    /// </summary>
    public void Dispose() {
      if (obj == null) {
        return;
      }
      if (obj is IDisposable) {
        ((IDisposable)obj).Dispose();
      }
      obj = null;
    }

    /// <summary>
    /// Copies through the core's own Clone, so the result does not share a core with this object;
    /// it throws after Dispose because obj is then null.
    /// </summary>
    public object Clone() {
      return new KeyDetails((KeyDetailsCore)obj.Clone());
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public string[] GetDescriptiveProps() {
      // Falls back to an empty array when the core does not implement the interface.
      if (obj is IDescriptiveProps) {
        return ((IDescriptiveProps)obj).GetDescriptiveProps();
      }
      return new string[0];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool GetShouldSerialize() {
      if (obj is IDescriptiveProps) {
        return ((IDescriptiveProps)obj).GetShouldSerialize();
      }
      return false;
    }
  }

  /// <summary>
  /// A typed view over an untyped IList of cores; it does not copy the list, so changes made
  /// through either side are visible to the other.
  /// </summary>
  public sealed class KeyDetailsList : ICloneable, System.Collections.Generic.IList<KeyDetails>, System.Collections.IList {
    private System.Collections.IList m_List = null;
    /// <summary>
    /// Every mutating member checks this flag and throws NotSupportedException when it is set;
    /// reads are never blocked.
    /// </summary>
    private bool readOnly = false;

    internal KeyDetailsList(System.Collections.IList list, bool readOnly) {
      m_List = list;
      this.readOnly = readOnly;
    }

    public void Add(KeyDetails value) {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    // Stores the unwrapped core, not the wrapper; a null value is stored as null.
    m_List.Add(UnwrapHelper(value)); 
  }

    public bool Contains(KeyDetails value) {
    // Matches on the stored core, so a wrapper read from this list is found because it carries the
    // same core object.
    return m_List.Contains(UnwrapHelper(value)); 
  }

    public int IndexOf(KeyDetails value) {
    return m_List.IndexOf(UnwrapHelper(value)); 
  }

    public void Insert(int index, KeyDetails value) {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    m_List.Insert(index, UnwrapHelper(value)); 
  }

    public bool Remove(KeyDetails value) {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    // Looks the core up twice so it can return whether it was present before the removal, because
    // the untyped Remove returns nothing.
    bool c = m_List.Contains(UnwrapHelper(value)); m_List.Remove(UnwrapHelper(value)); return c; 
  }

    /// <summary>
    /// Copies until the source or the array runs out and never throws for lack of room: with 5
    /// items, an array of length 3 and index 1, only the first 2 items land in slots 1 and 2.
    /// </summary>
    public void CopyTo(KeyDetails[] array, int index) {
          System.Collections.IEnumerator enumerator = GetEnumerator();
          while (enumerator.MoveNext() && index < array.Length)
            array.SetValue(WrapHelper(enumerator.Current), index++);
        }

    /// <summary>
    /// Wrapping is lazy: each Current read builds a new wrapper around the same core.
    /// </summary>
    public System.Collections.Generic.IEnumerator<KeyDetails> GetEnumerator() {
      return new KeyDetailsEnumerator(m_List.GetEnumerator(), new WrapDelegate(Wrap));
    }

    public int Add(object value) {
      if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      // Accepts either a KeyDetails or a KeyDetailsCore; any other type makes the cast in Unwrap
      // throw InvalidCastException. Returns the index reported by the underlying list.
      return m_List.Add(UnwrapHelper(value));
    }

    public bool Contains(object value) {
      return m_List.Contains(UnwrapHelper(value));
    }

    public int IndexOf(object value) {
      return m_List.IndexOf(UnwrapHelper(value));
    }

    public void Insert(int index, object value) {
      if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      m_List.Insert(index, UnwrapHelper(value));
    }

    object System.Collections.IList.this[int index]
    {
        get
        {
        // Returns a fresh wrapper around the stored core on each read.
        return WrapHelper(m_List[index]);
      }
        set
        {
          if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
          m_List[index] = UnwrapHelper(value);
      }
    }

    public void Remove(object value) {
      if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      m_List.Remove(UnwrapHelper(value));
    }

    /// <summary>
    /// Walks the raw list and wraps each element, with the same stop-when-full rule as the typed
    /// CopyTo.
    /// </summary>
    public void CopyTo(System.Array array, int index) {
          System.Collections.IEnumerator enumerator = m_List.GetEnumerator();
          while (enumerator.MoveNext() && index < array.Length)
            array.SetValue(WrapHelper(enumerator.Current), index++);
        }

    /// <summary>
    /// An element that is already a wrapper passes through as is, so the underlying list may hold
    /// wrappers as well as cores. The method is static so it can serve as a WrapDelegate for the
    /// enumerators.
    /// </summary>
    private static object Wrap(object o) {
      if (o is KeyDetails) {
        return o;
      }
      return new KeyDetails((KeyDetailsCore)o);
    }

    /// <summary>
    /// The inverse of Wrap: cores pass through, and wrappers give up their core.
    /// </summary>
    private static object Unwrap(object o) {
      if (o is KeyDetailsCore) {
        return o;
      }
      return ((KeyDetails)o).Unwrap();
    }

    private object WrapHelper(object o) {
      // Keeps null as null; calling Wrap on null would produce a wrapper whose core is null.
      return o == null ? null : Wrap(o);
    }

    private object UnwrapHelper(object o) {
      return o == null ? null : Unwrap(o);
    }

    public int Count {
      get {
      return m_List.Count; 
    }
    }

    public bool IsSynchronized {
      get {
      return m_List.IsSynchronized; 
    }
    }

    public object SyncRoot {
      get {
      return m_List.SyncRoot; 
    }
    }

    public void AddRange(KeyDetailsList coll) {
        // Adds clones, so this list never shares cores with coll. On a read-only list the first
        // Add throws; an empty coll adds nothing and does not throw.
        foreach (KeyDetails i in coll) {
          Add((KeyDetails)i.Clone());
        }
    }

    public void Clear() {
      if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      m_List.Clear(); 
    }

    public bool IsFixedSize {
      get {
        return m_List.IsFixedSize; 
      }
    }

    public bool IsReadOnly {
      get {
        // Reports only this wrapper's flag, not whether the underlying list is read-only.
        return readOnly;
      }
    }

    public void RemoveAt(int index) {
      if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      m_List.RemoveAt(index); 
    }

    public KeyDetails this[int index]
    {
        get
        {
          // The cast always succeeds because Wrap returns a KeyDetails for any non-null element.
          return (KeyDetails)WrapHelper(m_List[index]);
        }
        set
        {
          if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
          m_List[index] = UnwrapHelper(value);
        }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
      // The untyped enumerator uses the same static Wrap, so typed and untyped enumeration give
      // the same objects.
      return new WrappingEnumerator(m_List.GetEnumerator(), new WrapDelegate(Wrap));
    }

    public object Clone() {
      // Builds a deep copy: each element is cloned through its wrapper and stored as a core in a
      // new list that keeps the read-only flag. A null element makes this[i].Clone() throw
      // NullReferenceException.
      ObjectList list = new ObjectList();
      for (int i=0; i<Count; i++) {
        list.Add(UnwrapHelper(this[i].Clone()));
      }
      return new KeyDetailsList(list, readOnly);
    }
  }

  /// <summary>
  /// Wraps lazily, one new wrapper per Current read. Dispose only drops the inner enumerator, so
  /// any call after Dispose throws NullReferenceException.
  /// </summary>
  public class KeyDetailsEnumerator : System.Collections.Generic.IEnumerator<KeyDetails> {
    private System.Collections.IEnumerator m_Enumerator = null;
    private WrapDelegate Wrap;

    internal KeyDetailsEnumerator(System.Collections.IEnumerator enumerator, WrapDelegate wrap) {
      m_Enumerator = enumerator;
      Wrap = wrap;
    }

    protected object WrapHelper(object o) {
      return o == null ? null : Wrap(o);
    }

    public KeyDetails Current {
      get {
        return (KeyDetails)WrapHelper(m_Enumerator.Current);
      }
    }

    object System.Collections.IEnumerator.Current {
      get {
        return WrapHelper(m_Enumerator.Current);
      }
    }

    public bool MoveNext() {
      return m_Enumerator.MoveNext();
    }

    public void Reset() {
      m_Enumerator.Reset();
    }

    public void Dispose()
    {
      m_Enumerator = null;
    }
  }

  /// <summary>A proxy server.</summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class Proxy : ICloneable, IDisposable, IDescriptiveProps {
    /// <summary>
    /// Each getter and setter forwards to a member of this object and converts EngineException the
    /// same way KeyDetails does.
    /// </summary>
    private ProxyData obj = null;

    public Proxy() {
      obj = new ProxyData();
    }

    /// <summary>
    /// Both overloads hand their arguments straight to the backing constructor; the wrapper does no
    /// checking of its own.
    /// </summary>
    public Proxy(string server, int port) {
      obj = new ProxyData(server, port);
    }

    public Proxy(string server, int port, string user, string password) {
      obj = new ProxyData(server, port, user, password);
    }

    internal Proxy(ProxyData obj) {
      this.obj = obj;
    }

    internal ProxyData Unwrap() {
      return obj;
    }

    /// <summary>The authentication scheme to use when connecting to the Proxy.</summary>
    /// <remarks><para>This property value dictates how the user is authenticated by the proxy server when making a connection. The default value for this property is <see cref="ProxyAuthSchemes">ProxyAuthSchemes</see>.authBasic.</para></remarks>
    [DefaultValue(ProxyAuthSchemes.authBasic)]
    public ProxyAuthSchemes AuthScheme {
      get {
        try {
          // The stored integer is cast to the enum without any check here, so a number with no
          // named member comes back as that bare number.
          return (ProxyAuthSchemes)obj.O();
        } catch (EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
      set {
        try {
          // The enum is passed on as its underlying integer, with no range check in the wrapper.
          obj.Fe((int)value);
        } catch (EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }

    /// <summary>Attempt to detect proxy settings automatically.</summary>
    [DefaultValue(false)]
    public bool AutoDetect {
      get {
        try {
          return obj.y();
        } catch (EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
      set {
        try {
          obj.GK(value);
        } catch (EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }

    /// <summary>A password if authentication is being used.</summary>
    /// <remarks><para>This property specifies a password to use in authentication to the specified Proxy server. If the proxy server is not using any authentication, it is not necessary to provide a value for this property.</para></remarks>
    [DefaultValue("")]
    public string Password {
      get {
        try {
          return obj.c();
        } catch (EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
      set {
        try {
          obj.Fz(value);
        } catch (EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }

    /// <summary>The TCP port for the Proxy Server (default 80).</summary>
    /// <remarks><para>This property may be used to set the TCP port for the Proxy Server.</para></remarks>
    [DefaultValue(80)]
    public int Port {
      get {
        try {
          return obj.r();
        } catch (EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
      set {
        try {
          // The port is passed on unchanged; the wrapper itself does no range check.
          obj.GR(value);
        } catch (EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }

    /// <summary>Name or IP address of a Proxy to connect through.</summary>
    /// <remarks><para>If a connection is made to a proxy server, this property may be used to set the name of the Proxy server.</para></remarks>
    [DefaultValue("")]
    public string Server {
      get {
        try {
          return obj.X();
        } catch (EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
      set {
        try {
          obj.GV(value);
        } catch (EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }

    /// <summary>Determines when the SSL negotiation with the proxy server occurs (see <see cref="ProxySSLTypes">ProxySSLTypes</see>).</summary>
    [DefaultValue(ProxySSLTypes.psAutomatic)]
    public ProxySSLTypes SSL {
      get {
        try {
          // The same unchecked integer-to-enum cast as AuthScheme.
          return (ProxySSLTypes)obj.D();
        } catch (EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
      set {
        try {
          obj.GF((int)value);
        } catch (EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }

    /// <summary>A user name if authentication is being used.</summary>
    /// <remarks><para>This property specifies a username to use in authentication to the specified Proxy server. If the proxy server is not using any authentication, it is not necessary to provide a value for this property.</para></remarks>
    [DefaultValue("")]
    public string User {
      get {
        try {
          return obj.a();
        } catch (EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
      set {
        try {
          obj.GG(value);
        } catch (EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }

    /// <summary>
    /// Calling it twice is harmless. A Proxy read from a ProxyList shares its backing object with
    /// the list, so disposing it also disposes that element.
    /// </summary>
    public void Dispose() {
      if (obj == null) {
        return;
      }
      if (obj is IDisposable) {
        ((IDisposable)obj).Dispose();
      }
      obj = null;
    }

    public object Clone() {
      // Copies through the backing object's own Clone, so the copy's setters do not affect the
      // original.
      return new Proxy((ProxyData)obj.Clone());
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public string[] GetDescriptiveProps() {
      if (obj is IDescriptiveProps) {
        return ((IDescriptiveProps)obj).GetDescriptiveProps();
      }
      return new string[0];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool GetShouldSerialize() {
      if (obj is IDescriptiveProps) {
        return ((IDescriptiveProps)obj).GetShouldSerialize();
      }
      return false;
    }
  }

  /// <summary>
  /// Mirrors KeyDetailsList for Proxy: a shared, uncopied untyped list of backing objects, with
  /// unwrapping on writes and a new wrapper on every read.
  /// </summary>
  public sealed class ProxyList : ICloneable, System.Collections.Generic.IList<Proxy>, System.Collections.IList {
    private System.Collections.IList m_List = null;
    private bool readOnly = false;

    /// <summary>
    /// The list is not copied; the read-only flag only blocks changes made through this wrapper.
    /// </summary>
    internal ProxyList(System.Collections.IList list, bool readOnly) {
      m_List = list;
      this.readOnly = readOnly;
    }

    public void Add(Proxy value) {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    m_List.Add(UnwrapHelper(value)); 
  }

    public bool Contains(Proxy value) {
    return m_List.Contains(UnwrapHelper(value)); 
  }

    public int IndexOf(Proxy value) {
    return m_List.IndexOf(UnwrapHelper(value)); 
  }

    public void Insert(int index, Proxy value) {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    m_List.Insert(index, UnwrapHelper(value)); 
  }

    public bool Remove(Proxy value) {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    // Two lookups are needed so the method can return whether the item was present before the
    // removal.
    bool c = m_List.Contains(UnwrapHelper(value)); m_List.Remove(UnwrapHelper(value)); return c; 
  }

    /// <summary>
    /// Stops when the array is full instead of throwing, as in the KeyDetailsList version.
    /// </summary>
    public void CopyTo(Proxy[] array, int index) {
          System.Collections.IEnumerator enumerator = GetEnumerator();
          while (enumerator.MoveNext() && index < array.Length)
            array.SetValue(WrapHelper(enumerator.Current), index++);
        }

    public System.Collections.Generic.IEnumerator<Proxy> GetEnumerator() {
      return new ProxyEnumerator(m_List.GetEnumerator(), new WrapDelegate(Wrap));
    }

    public int Add(object value) {
      if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      // Accepts a Proxy or a ProxyData; any other type makes the cast in Unwrap throw
      // InvalidCastException.
      return m_List.Add(UnwrapHelper(value));
    }

    public bool Contains(object value) {
      return m_List.Contains(UnwrapHelper(value));
    }

    public int IndexOf(object value) {
      return m_List.IndexOf(UnwrapHelper(value));
    }

    public void Insert(int index, object value) {
      if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      m_List.Insert(index, UnwrapHelper(value));
    }

    object System.Collections.IList.this[int index]
    {
        get
        {
        return WrapHelper(m_List[index]);
      }
        set
        {
          if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
          m_List[index] = UnwrapHelper(value);
      }
    }

    public void Remove(object value) {
      if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      m_List.Remove(UnwrapHelper(value));
    }

    public void CopyTo(System.Array array, int index) {
          System.Collections.IEnumerator enumerator = m_List.GetEnumerator();
          while (enumerator.MoveNext() && index < array.Length)
            array.SetValue(WrapHelper(enumerator.Current), index++);
        }

    /// <summary>
    /// An existing Proxy passes through; anything else must be a ProxyData and gets a new wrapper
    /// that shares it.
    /// </summary>
    private static object Wrap(object o) {
      if (o is Proxy) {
        return o;
      }
      return new Proxy((ProxyData)o);
    }

    private static object Unwrap(object o) {
      if (o is ProxyData) {
        return o;
      }
      return ((Proxy)o).Unwrap();
    }

    private object WrapHelper(object o) {
      return o == null ? null : Wrap(o);
    }

    private object UnwrapHelper(object o) {
      return o == null ? null : Unwrap(o);
    }

    public int Count {
      get {
      return m_List.Count; 
    }
    }

    public bool IsSynchronized {
      get {
      return m_List.IsSynchronized; 
    }
    }

    public object SyncRoot {
      get {
      return m_List.SyncRoot; 
    }
    }

    /// <summary>
    /// Adds clones of each item, so the two lists never share backing objects; an empty coll is a
    /// no-op even on a read-only list.
    /// </summary>
    public void AddRange(ProxyList coll) {
        foreach (Proxy i in coll) {
          Add((Proxy)i.Clone());
        }
    }

    public void Clear() {
      if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      m_List.Clear(); 
    }

    public bool IsFixedSize {
      get {
        return m_List.IsFixedSize; 
      }
    }

    public bool IsReadOnly {
      get {
        return readOnly;
      }
    }

    public void RemoveAt(int index) {
      if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      m_List.RemoveAt(index); 
    }

    public Proxy this[int index]
    {
        get
        {
          // Each read builds a new Proxy over the same backing object, so setting properties
          // through it changes the stored element.
          return (Proxy)WrapHelper(m_List[index]);
        }
        set
        {
          if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
          m_List[index] = UnwrapHelper(value);
        }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
      return new WrappingEnumerator(m_List.GetEnumerator(), new WrapDelegate(Wrap));
    }

    /// <summary>
    /// Builds a deep copy of the elements with the same read-only flag; a null element makes the
    /// Clone call throw NullReferenceException.
    /// </summary>
    public object Clone() {
      ObjectList list = new ObjectList();
      for (int i=0; i<Count; i++) {
        list.Add(UnwrapHelper(this[i].Clone()));
      }
      return new ProxyList(list, readOnly);
    }
  }

  /// <summary>
  /// Wraps each element only when Current is read; Dispose drops the inner enumerator without
  /// disposing it, so later calls throw NullReferenceException.
  /// </summary>
  public class ProxyEnumerator : System.Collections.Generic.IEnumerator<Proxy> {
    private System.Collections.IEnumerator m_Enumerator = null;
    private WrapDelegate Wrap;

    internal ProxyEnumerator(System.Collections.IEnumerator enumerator, WrapDelegate wrap) {
      m_Enumerator = enumerator;
      Wrap = wrap;
    }

    protected object WrapHelper(object o) {
      return o == null ? null : Wrap(o);
    }

    public Proxy Current {
      get {
        return (Proxy)WrapHelper(m_Enumerator.Current);
      }
    }

    object System.Collections.IEnumerator.Current {
      get {
        return WrapHelper(m_Enumerator.Current);
      }
    }

    public bool MoveNext() {
      return m_Enumerator.MoveNext();
    }

    public void Reset() {
      m_Enumerator.Reset();
    }

    public void Dispose()
    {
      m_Enumerator = null;
    }
  }
}
