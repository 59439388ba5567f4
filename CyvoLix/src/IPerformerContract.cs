using System;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The contract every performer implements: identity, properties, methods run as actions,
	/// and events that run tasks.
	/// </summary>
	public interface IPerformer : Iepid, IProperties
	{
		short Version { get; }
		int ParentID { get; set; }
		IEPUIDesigner GroupOwner { get; set; }
		void OnLanguageChange();
		void setDefault();
		void OnDeserialize();
		void OnModeChange(bool bRun);
		void OnClosing();
		void OnRebindData();
		void setRunData(string dataName, object data);
		object getRunData(string dataName);
		int getMethodCount();
		clsMethod getMethod(int index);
		DialogResult SetActionParameters(clsMethod Method, clsAction objAct);
		void OnSetMethodParameter(clsMethod Method);
		void DO(clsAction objAction, object sender, EPSTDEventArgs e);
		int getEventCount();
		IEvent getEventByIndex(int index);
		IEvent getEventByID(int eventID);
		string getEventNameByID(int eventID);
		string getEventDescByID(int eventID);
		string DistributionFiles();
	}

	public interface IProperties
	{
		int Count { get; }
		bool Changed { get; set; }
		clsPropertyDesc this[int index] { get; }
		string GetPropertyName(int index);
		string GetPropertyDesc(int index);
		clsPropertyDesc GetDescObject(int index);
		void OnPropertyChange(int index, object rawData, ref bool bReload);
		void setProperty(int index, object key, object oValue);
		object getProperty(int index, object key);
	}

	/// <summary>
	/// The text tables of a performer, in this order: type, properties, property descriptions,
	/// events, event descriptions, methods, method descriptions.
	/// </summary>
	public interface IUIResource
	{
		IUIText[] GetUITexts();
	}

	/// <summary>
	/// A table of texts of one category; each text has a default and an ID that a language table
	/// may give another text.
	/// </summary>
	public interface IUIText
	{
		IUIText[] GetAllUI();
		void SetUIText(object sender, EventArgs e);
		string SubsetName { get; }
		string CategoryName { get; }
		ushort Count { get; }
		ushort CategoryID { get; }
		ushort SubsetID { get; }
		string DefaultText(ushort index);
		ushort TextID(ushort index);
	}

	/// <summary>
	/// A performer that holds other performers, such as a group.
	/// </summary>
	public interface IEPUIDesigner
	{
		bool IsContainer { get; }
		bool IsGroup { get; }
		int GroupID { get; }
		bool CanDropInPerformer { get; }
		void OnAddItem(IPerformer p);
		void OnItemDeleted(IPerformer p);
		void BeforeDeleted();
		void OnLoadEvents();
		void OnMoved(IPerformer p);
		void OnResized(IPerformer p);
		void OnPropertyChanged(IPerformer p, int index, object value);
	}

	public interface IEvent
	{
		int ID { get; }
		clsEPBaseEvent getBaseEvent();
		EPSTDEventArgs getArgs();
		bool hasHandler();
		string handlerName();
		void ClearHandler();
	}
}
