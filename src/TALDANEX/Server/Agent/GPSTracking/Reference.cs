namespace TALDANEX.Server.Agent.GPSTracking {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void getGpsTrackDataCompletedEventHandler(object sender, getGpsTrackDataCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void getGpsInstantDataCompletedEventHandler(object sender, getGpsInstantDataCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void getConfigFileInfoCompletedEventHandler(object sender, getConfigFileInfoCompletedEventArgs e);
}
