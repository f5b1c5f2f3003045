/*
 * The contract of the panels that edit part of a SettingData element: IsOk checks the entered
 * values and SaveSettingXml writes them into the given element.
 */
using System.Xml;

namespace SettingXml.Control
{
	public interface IXmlControl
	{
		/// <summary>
		/// 値の正当性をチェック
		/// </summary>
		/// <param name="message">エラーの場合のメッセージ</param>
		/// <returns>チェック結果の成否　true：成功　false：失敗</returns>
		bool IsOk(out string message);

		/// <summary>
		/// 入力値をXMLに保存
		/// </summary>
		/// <param name="elem">保存先の要素</param>
		void SaveSettingXml(XmlElement elem);
	}
}
