/*
 * Plain data record for one printer entry of DrvInstSetup.xml. XmlSetting creates one record per
 * PrinterN element and assigns its fields as it meets the matching child elements.
 */
namespace DrvInst
{
    public class WinInstSettingInfomation
    {
        /* Device */
        public string PrinterName = null;   /*  ドライバ名称を格納 */
        /// <summary>
        /// PnP and LanguageSelect become true only when their element text is exactly "true". Any
        /// other text, or no element, leaves them false.
        /// </summary>
        public bool PnP = false;            /*  すでに存在しているか  */
        public string VID = null;           /*  VID  */
        public string PID = null;           /*  PID  */
        public string USBInf = null;        /*  USB時のINFファイル  */
        public string LANInf = null;        /*  LAN時のINFファイル  */
        public string LPTInf = null;        /*  LPT時のINFファイル */
        public string COMInf = null;        /*  COM時のINFファイル  */

        /* DevPrinter */
        public string PortMonitorName = null;   /*  ポートモニタ名 */
        public string DriverName = null;        /*  プリンタドライバ名  */
        public string COMDefault = null;        /*  USBドライバのCOM値  */

        /*  言語選択  */
        public bool LanguageSelect = false;     /*  言語のインストール有無  */
        /// <summary>
        /// The language flags keep the element text as read, with no parsing, so callers compare
        /// against strings. An absent element leaves the default "false".
        /// </summary>
        public string Japanese = "false";       /*  日本語 */
        public string English = "false";         /*  英語   */
        public string French = "false";          /*  フランス語 */
        public string German = "false";          /*  ドイツ語   */
        public string Italian = "false";         /*  イタリア語 */
        public string Spanish = "false";         /*  スペイン語 */
        public string Bulgarian = "false";       /*  ブルガリア語 */
        public string Croatian = "false";        /*  クロアチア語 */
        public string Czech = "false";           /*  チェコ語 */
        public string Polish = "false";          /*  ポーランド語 */
        public string Russian = "false";         /*  ロシア語 */
        public string Serbian = "false";         /*  セルビア語 */
        public string Slovenian = "false";       /*  スロベニア語 */
    }
}
