// A plain stand-in for SRDebugger's options-changed delegate, which src/SROptions.cs raises.
public delegate void SROptionsPropertyChanged(object sender, string propertyName);
