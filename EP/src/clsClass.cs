/*
 * Declares enumerations for setup kinds, users and groups, list buttons, project-tree icons and
 * upload methods, plus delegate types for language and progress callbacks.
 */
using System; 

namespace EP
{
    public enum enumSetupType
    {
        /// <summary>
        /// AutoPlay shares the value 0, so a value of 0 compares equal under both names.
        /// </summary>
        RunFromCD = 0,
        /// <summary>
        /// The name SetupWizard reads RunFromCD by.
        /// </summary>
        AutoPlay = RunFromCD,
        Package = 1,
        ThirdParty = 2
    }

    public enum enumUserAndGroup
    { 
        USER = 0,
        GROUP = 1
    } 
    internal enum enumUserLstBUTTONS 
    {
        /// <summary>
        /// Values start at 0 and rise by one, so HELP is 4.
        /// </summary>
        NEW, 
        EDIT,
        DELETE,
        RIGHTS,
        HELP 
    }  

    //-- 项目树节点内置icon的类型
    public enum enumProjectIcons
    {
        Events = 0,
        Event = 1,
        EventHasHandler = 2,
        Methods = 3,
        Method = 4,
        MethodHasAction = 5,
        Action = 6,
        EventAction = 7,
        Tasks = 8,
        Task = 9,
        Properties = 10,
        Property = 11,
        Project = 12,
        PageTemplates = 13,
        PageTemplate = 14,
        Database = 15
    }

    //-- 文件上传方法
    public enum enumUploadMethod
    {
        //-- 避免为0
        Email=1,
        /// <summary>
        /// FTP takes the next value after Email, which is 2.
        /// </summary>
        FTP
    }

    //-- 添加语言资源时的回调方法，主窗口需要指出这一点
    public delegate void fnAddLanguage( CyvoLix.clsLanguage objLan );
    public delegate int fnCheckEditLanguage( CyvoLix.clsLanguage objLang );
    public delegate void fnUpdateLanguage( CyvoLix.clsLanguage objLan );
    /// <summary>
    /// Cancel is an out parameter, so every handler must assign it before returning.
    /// </summary>
    public delegate void fnOnProgress(string sInfo, out bool Cancel);
}
