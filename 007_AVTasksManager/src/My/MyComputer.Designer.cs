#pragma warning disable 1591

namespace AVTasksManager.My {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "8.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal class MyComputer : global::Microsoft.VisualBasic.Devices.Computer {
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerHiddenAttribute()]
        public MyComputer() {
        }
    }
    
    /// <summary>
    /// Module that allows access to some VB.NET runtime properties, commands, and resources through the
    /// global My class.
    /// </summary>
    [global::Microsoft.VisualBasic.HideModuleNameAttribute()]
    [global::Microsoft.VisualBasic.CompilerServices.StandardModuleAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "8.0.0.0")]
    internal sealed partial class MyProject {
        
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        private static global::AVTasksManager.My.MyProject.ThreadSafeObjectProvider<global::AVTasksManager.My.MyComputer> m_ComputerObjectProvider = new global::AVTasksManager.My.MyProject.ThreadSafeObjectProvider<global::AVTasksManager.My.MyComputer>();
        
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.Computer")]
        internal static global::AVTasksManager.My.MyComputer Computer {
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            get {
                return MyProject.m_ComputerObjectProvider.GetInstance;
            }
        }
        
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        private static global::AVTasksManager.My.MyProject.ThreadSafeObjectProvider<global::AVTasksManager.My.MyApplication> m_AppObjectProvider = new global::AVTasksManager.My.MyProject.ThreadSafeObjectProvider<global::AVTasksManager.My.MyApplication>();
        
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.Application")]
        internal static global::AVTasksManager.My.MyApplication Application {
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            get {
                return MyProject.m_AppObjectProvider.GetInstance;
            }
        }
        
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        private static global::AVTasksManager.My.MyProject.ThreadSafeObjectProvider<global::Microsoft.VisualBasic.ApplicationServices.User> m_UserObjectProvider = new global::AVTasksManager.My.MyProject.ThreadSafeObjectProvider<global::Microsoft.VisualBasic.ApplicationServices.User>();
        
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.User")]
        internal static global::Microsoft.VisualBasic.ApplicationServices.User User {
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            get {
                return MyProject.m_UserObjectProvider.GetInstance;
            }
        }
        
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
        internal sealed class ThreadSafeObjectProvider<T> where T : new() {
            
            [global::System.ThreadStaticAttribute()]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private static T m_ThreadStaticValue;
            
            internal T GetInstance {
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                get {
                    if ((MyProject.ThreadSafeObjectProvider<T>.m_ThreadStaticValue == null)) {
                        MyProject.ThreadSafeObjectProvider<T>.m_ThreadStaticValue = new T();
                    }
                    return MyProject.ThreadSafeObjectProvider<T>.m_ThreadStaticValue;
                }
            }
        }
    }
}

namespace AVTasksManager.My {
    internal sealed partial class MyProject {
        
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        private static global::AVTasksManager.My.MyProject.ThreadSafeObjectProvider<MyForms> m_MyFormsObjectProvider = new global::AVTasksManager.My.MyProject.ThreadSafeObjectProvider<MyForms>();
        
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.Forms")]
        internal static MyForms Forms {
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            get {
                return MyProject.m_MyFormsObjectProvider.GetInstance;
            }
        }
        
        [global::Microsoft.VisualBasic.MyGroupCollectionAttribute("System.Windows.Forms.Form", "Create__Instance__", "Dispose__Instance__", "My.MyProject.Forms")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "8.0.0.0")]
        internal sealed partial class MyForms {
            
            public global::AVTasksManager.frmAbout m_frmAbout;
            
            public global::AVTasksManager.frmMailSender m_frmMailSender;
            
            public global::AVTasksManager.frmMain m_frmMain;
            
            public global::AVTasksManager.frmSurveyManagement m_frmSurveyManagement;
            
            public global::AVTasksManager.frmTasksViewer m_frmTasksViewer;
            
            [global::System.ThreadStaticAttribute()]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private static global::System.Collections.Hashtable m_FormBeingCreated;
            
            public global::AVTasksManager.frmAbout frmAbout {
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                get {
                    this.m_frmAbout = Create__Instance__(this.m_frmAbout);
                    return this.m_frmAbout;
                }
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                set {
                    if ((value == this.m_frmAbout)) {
                        return;
                    }
                    if ((value != null)) {
                        throw new System.ArgumentException("Property can only be set to Nothing");
                    }
                    this.Dispose__Instance__(ref this.m_frmAbout);
                }
            }
            
            public global::AVTasksManager.frmMailSender frmMailSender {
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                get {
                    this.m_frmMailSender = Create__Instance__(this.m_frmMailSender);
                    return this.m_frmMailSender;
                }
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                set {
                    if ((value == this.m_frmMailSender)) {
                        return;
                    }
                    if ((value != null)) {
                        throw new System.ArgumentException("Property can only be set to Nothing");
                    }
                    this.Dispose__Instance__(ref this.m_frmMailSender);
                }
            }
            
            public global::AVTasksManager.frmMain frmMain {
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                get {
                    this.m_frmMain = Create__Instance__(this.m_frmMain);
                    return this.m_frmMain;
                }
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                set {
                    if ((value == this.m_frmMain)) {
                        return;
                    }
                    if ((value != null)) {
                        throw new System.ArgumentException("Property can only be set to Nothing");
                    }
                    this.Dispose__Instance__(ref this.m_frmMain);
                }
            }
            
            public global::AVTasksManager.frmSurveyManagement frmSurveyManagement {
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                get {
                    this.m_frmSurveyManagement = Create__Instance__(this.m_frmSurveyManagement);
                    return this.m_frmSurveyManagement;
                }
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                set {
                    if ((value == this.m_frmSurveyManagement)) {
                        return;
                    }
                    if ((value != null)) {
                        throw new System.ArgumentException("Property can only be set to Nothing");
                    }
                    this.Dispose__Instance__(ref this.m_frmSurveyManagement);
                }
            }
            
            public global::AVTasksManager.frmTasksViewer frmTasksViewer {
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                get {
                    this.m_frmTasksViewer = Create__Instance__(this.m_frmTasksViewer);
                    return this.m_frmTasksViewer;
                }
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                set {
                    if ((value == this.m_frmTasksViewer)) {
                        return;
                    }
                    if ((value != null)) {
                        throw new System.ArgumentException("Property can only be set to Nothing");
                    }
                    this.Dispose__Instance__(ref this.m_frmTasksViewer);
                }
            }
            
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            private static T Create__Instance__<T>(T Instance) where T : global::System.Windows.Forms.Form, new() {
                if (((Instance == null) 
                            || Instance.IsDisposed)) {
                    if ((m_FormBeingCreated != null)) {
                        if (m_FormBeingCreated.ContainsKey(typeof(T))) {
                            throw new System.InvalidOperationException(global::Microsoft.VisualBasic.CompilerServices.Utils.GetResourceString("WinForms_RecursiveFormCreate"));
                        }
                    }
                    else {
                        m_FormBeingCreated = new global::System.Collections.Hashtable();
                    }
                    m_FormBeingCreated.Add(typeof(T), null);
                    try {
                        return new T();
                    }
                    catch (global::System.Reflection.TargetInvocationException ex) 
                                when (ex.InnerException != null) {
                        global::Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                        string Msg = global::Microsoft.VisualBasic.CompilerServices.Utils.GetResourceString("WinForms_SeeInnerException", ex.InnerException.Message);
                        throw new System.InvalidOperationException(Msg, ex.InnerException);
                    }
                    finally {
                        m_FormBeingCreated.Remove(typeof(T));
                    }
                }
                else {
                    return Instance;
                }
            }
            
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            private void Dispose__Instance__<T>(ref T instance) where T : global::System.Windows.Forms.Form {
                instance.Dispose();
                instance = null;
            }
            
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            public MyForms() {
            }
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            public override bool Equals(object o) {
                return base.Equals(o);
            }
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            public override int GetHashCode() {
                return base.GetHashCode();
            }
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            internal new System.Type GetType() {
                return typeof(global::AVTasksManager.My.MyProject.MyForms);
            }
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            public override string ToString() {
                return base.ToString();
            }
        }
    }
}

namespace AVTasksManager.My {
    internal sealed partial class MyProject {
        
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        private static global::AVTasksManager.My.MyProject.ThreadSafeObjectProvider<MyWebServices> m_MyWebServicesObjectProvider = new global::AVTasksManager.My.MyProject.ThreadSafeObjectProvider<MyWebServices>();
        
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.WebServices")]
        internal static MyWebServices WebServices {
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            get {
                return MyProject.m_MyWebServicesObjectProvider.GetInstance;
            }
        }
        
        [global::Microsoft.VisualBasic.MyGroupCollectionAttribute("System.Web.Services.Protocols.SoapHttpClientProtocol", "Create__Instance__", "Dispose__Instance__", "")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "8.0.0.0")]
        internal sealed partial class MyWebServices {
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            public override bool Equals(object o) {
                return base.Equals(o);
            }
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            public override int GetHashCode() {
                return base.GetHashCode();
            }
            
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            internal new System.Type GetType() {
                return typeof(global::AVTasksManager.My.MyProject.MyWebServices);
            }
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            public override string ToString() {
                return base.ToString();
            }
            
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            private static T Create__Instance__<T>(T instance) where T : new() {
                if ((instance == null)) {
                    return new T();
                }
                else {
                    return instance;
                }
            }
            
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            private void Dispose__Instance__<T>(ref T instance) {
                instance = default(T);
            }
            
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            public MyWebServices() {
            }
        }
    }
}

#pragma warning restore 1591
