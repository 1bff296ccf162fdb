/*
 * Declares the COM contract for a device-control class as one large interface, together with an
 * empty dispatch interface for events. Most members return a bool, while SendCmd, ReadParamCount,
 * PrintDayReport, GetIOerr and AddExcise return int, and ReadOutPars, ReadOutParsInd, ReadError,
 * GetLibraryInfo and ReadStatBytes return string or byte. The fixed Guid attributes pin each
 * interface's COM identity, so registered clients bind to these exact declarations.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace GalriNex {
    /// <summary>
    /// GalriNex class interface
    /// </summary>
	[ComVisible(true), Description("GalriNex class interface")]
	[Guid("EEBDB4EB-718F-4785-945A-ACC4F60E035B")]
	public interface IElvavex {
		/// <summary>
		/// No InterfaceType is given here, so .NET exposes this interface as dual. COM clients then
		/// bind to it by member order, and inserting, removing or reordering members breaks
		/// compiled clients unless the Guid changes too.
		/// </summary>
		bool OpenPort(string PortName = "", int BaudRate = 0);
		bool ClosePort();
		/// <summary>
		/// Like OpenPort, both arguments are optional, defaulting to an empty string and zero. C#
		/// callers have these defaults compiled into their own call sites, so changing them only
		/// takes effect once those callers are rebuilt.
		/// </summary>
		bool LanConnect(string pAddress = "", int pPort = 0);
		bool LanDisConnect();
		/// <summary>
		/// The command is a bare int and its argument a single string, so the interface itself
		/// checks nothing about which commands or parameter text are valid.
		/// </summary>
		int SendCmd(int cmd, string param);
		bool SetPassword(string password);
		bool SetIDDEV(string IDDEV);
		string ReadOutPars();
		string ReadOutParsInd(int index);
		string ReadError();
		/// <summary>
		/// The byte is selected by an int offset, and no range is stated at the interface level;
		/// callers must keep the offset within whatever status data the implementation holds.
		/// </summary>
		byte ReadStatBytes(int offset);
		int ReadParamCount();
		bool HardReboot();
		bool SetDateTime(string date, string time);
		bool GetDateTime();
		bool SetHeaderFooter(int num, string txt, int width);
		bool GetHeaderFooter(int num);		
		/// <summary>
		/// Tax rate value and name are strings and the rest are ints, so numeric formatting of the
		/// rate is left entirely to the caller.
		/// </summary>
		bool SetTaxes(int numtax, int typetax, string value, string name, int reffertax);
		bool GetTaxes(int numtax);
		bool QRCodeInfo(int typcmd, string info);
		bool GetQRCodeInfo();
		bool AddArticle(int code, string name, int tax, int numotd, int modif, string izm);
		bool AddArticleNew(int code, string name, int tax, int numotd, int modif, string izm, string uktzed, string barcode);
		bool ReadArticle(int code);
		bool ProgRegParams(int speed, int contrast, int docparam, int extdocparam, int imopen, int imclos, int widthart);
		bool ProgRegParamsNew(int speed, int contrast, int docparam, int widthart);
		bool ReadRegParams();
		bool PrepareLogo(int numline, string linecont);
		bool SetPaswords(int numpsw, string psw);
		bool DeleteOperator(int numoper);
		bool WritePayment(int nump, string Name,bool EnblSale, bool EnblRet, bool EnblRest, bool EnblTerm);
		bool ReadPayment(int nump);
		bool WriteOperator(int oper,string psw,string Name);
		bool ReadOperator(int oper);
		bool SetLogo(int X, int Y);
		bool WriteDept(int numd,string name);
		bool ReadDept(int numd);
		bool SetRefundRec(int mode, string message);
		bool GetRefundRec();
		bool SetCommentsPar(int par);

		/*
		 * Fiscal commands
		 */

		bool ReadDateTimeSec();
		bool GetFactoryNum();
		bool GetFiscalNum();
		bool GetPnIdNum();
		bool GetTaxRate(int taxnum);
		bool GetIDDEV();
		bool GetIDDEVmbsam();
		bool OpenNonFiscRec();
		bool PrintText(string txt);		
		bool OpenFiscRec(int numoper, int numecr, int rcptype);
		bool OpenFiscRecNew(int numoper, int numecr, int rcptype, int print);
		bool GetReceiptStrings(int numBlock);
		/// <summary>
		/// Quantity and price are strings rather than numeric types, so the interface fixes no
		/// decimal separator or precision; callers must produce the text form the implementation
		/// expects.
		/// </summary>
		bool SellArticle(int code, string quant, string price);
		bool CloseReceipt(int display);
		bool Payment(int typepay, string Summa);
		bool DiscPercentItem(string discount);
		bool DiscAbsolutItem(string discount);
		bool Cancelation(int type);
		bool PrintTotal(int display);
		bool ServiceInOut1(int oper, string summa);
		bool SelectDept(int dept);
		bool PrintBarCode(int Height, int Width, int typecode, bool humanread, string barcode);
		bool DiscPercentSbTot(string discount);
		bool DiscAbsolutSbTot(string discount);
		bool DiscPercentTaxGrp(string discount);
		bool DiscAbsolutTaxGrp(string discount);
		bool ServiceInOut2(int codeval, string summa);
		bool PaymentByCard(int typeval, string summa, string transcode);
		bool ChangeProtokol(int typeprot);
		bool GetVersionInfo();
		bool DisplayOut(int func, int pos, string txt);
		bool Beep(int melody);
		bool OpenDrawer();
		bool PrintServiceReport(int numrep);
		bool SkipRows(int numrows);
		bool CutReceipt();
		bool SetServiceCounter(int numparam, int value);
		bool GetServiceCounter(int numparam);
		bool GetResourceInfo();

		/*
		 * Required fiscal command
		 */
		int PrintDayReport(int typerep);
		/// <summary>
		/// Both dates are plain strings, so the interface imposes no date format, and ordering of
		/// the two bounds is not checked at this level.
		/// </summary>
		bool PrintPeriodicReportByDate(string data1, string data2, int repsize);
		bool PrintPeriodicReportByNum(int num1, int num2, int repsize);
		bool ReportBySoldItem(int mincode, int maxcode);
		bool PrintAdditionalReport(int typecode);
		bool OutputDocsInElectCopy(int typedoc, int nurec, int fragm);
		bool DaySums(int source, int index, int modificator);
		bool ReceiptsSums(int source, int index);
		bool DayCounters(int index);
		bool ModemReport(int print);
		bool PrintCopyFiscRec(int nummin, int nummax);
		bool PrintReportsInOutDocs(int dayshift);
		bool PrintZRepSrvInOut(int nummin, int nummax, int mode);

		bool PrintNonFiscalString(string str1, string str2, string str3, string str4);
		bool LoadImage(int numLine, string hexData);
		string GetLibraryInfo();
		int GetIOerr();
		bool TicketParams(int typeMessage, int typeTicket, int countPass, string str);
		bool GetCommandParams(int reqtype);

		/// <summary>
		/// The six excise values are fixed positional strings here, unlike AddExcise below, which
		/// takes one string per call and returns an int.
		/// </summary>
		bool MakeExciseSale(int code, string quant, string price, 
			string exc1, string exc2, string exc3, string exc4, string exc5, string exc6);
		int AddExcise(string exc);
		bool MakeExciseSaleEx(int code, string quant, string price);
		bool MakeElektrPayment(int vid, string sumop, string komis,
			string idorgeq, string idpu, string eltypplat, string platsys,
			string kodauto, string kodtr, string nazvplatop, string refsign);
		/// <summary>
		/// PayCash2 and PayCash3 share the parameters from idorgeq through kodtr in the same order;
		/// PayCash3 only omits the leading numop. Keep the two lists aligned when changing either
		/// one.
		/// </summary>
		bool PayCash2(int numop, string sumvip, string komis, 
			string idorgeq, string idpu, string eltypplat, string platsys, 
			string kodauto, string kodtr);
		bool PayCash3(string sumvip, string komis,
			string idorgeq, string idpu, string eltypplat, string platsys,
			string kodauto, string kodtr);
		bool TestTCPconn();
		bool ReadArticulCod(int code);
		/// <summary>
		/// The size is an int with no stated range, and the code content is passed through as a
		/// string.
		/// </summary>
		bool PrintQRcode(string code, int size);
		bool QRInfo(int oper, string data);
		bool ReadQRExt();
	}

	/// <summary>
	/// GalriNex class events interface. The class raises no events, so it has no members.
	/// </summary>
	[ComVisible(true), Description("GalriNex class events interface")]
	[Guid("6657E72E-481C-4279-9669-B1482FA5E53F")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ElvavexEvents {
	}
}
