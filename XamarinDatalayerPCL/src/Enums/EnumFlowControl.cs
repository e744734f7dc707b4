namespace XamarinDatalayerPCL.Enums
{
    /// <summary>
    /// Ablaufsteuerung der Parameter-, Ereignisspeicher- und IM-Übertragung (CentralCommunication.FlowControl).
    /// <br/>Wo die App einen Zustand der Datenschicht anders benennt, trägt der Wert beide Namen:
    /// <br/>- IDLE = Nothing: keine Übertragung aktiv.
    /// <br/>- STARTPARAMETERISING = WaitAufParaAI, READPARAMETER = ParaAIFertig: die KI-Diagnose liest die Parameter
    ///   (ParaStart endet in LESEN_S mit ParaAIFertig, wenn der Ablauf mit WaitAufParaAI begonnen hat).
    /// <br/>- WriteLongError = ParaError: das Gerät hat das Schreiben eines Parameters abgelehnt oder nicht quittiert.
    /// </summary>
    public enum EnumFlowControl
    {
        /// <summary>
        /// Nothing = 0, so a new or cleared flow-control field reads as idle.
        /// </summary>
        Nothing = 0,
        IDLE = Nothing,
        /// <summary>
        /// The following values are implicit. Inserting a member renumbers every later state and
        /// its alias.
        /// </summary>
        ParaTimer,
        ParaLesen_1,
        ParaLesen_4,
        ParaAbbruch,
        ParaFertig,
        ParaFertigErw,
        ParaAllFertig,
        ParaPDFFertig,
        ParaAIFertig,
        /// <summary>
        /// An alias with an explicit value restarts the counter, so ParaError still follows
        /// ParaAIFertig by one.
        /// </summary>
        READPARAMETER = ParaAIFertig,
        ParaError,
        WriteLongError = ParaError,
        ParaErrorPW,
        ParaPasswort,
        ParaWechsel,
        ParaDemoDaten,
        ParaDemoDatenPDF,
        WaitAufPara,
        WaitAufParaErw,
        WaitAufParaPDF,
        WaitAufParaAI,
        /// <summary>
        /// WaitAufParaWechsel still follows WaitAufParaAI by one, because the alias restarts the
        /// count from its target.
        /// </summary>
        STARTPARAMETERISING = WaitAufParaAI,
        WaitAufParaWechsel,
        WaitAufPDF,
        WaitAufPW,
        WaitAufWritePara,
        WaitAufInstall,
        WaitAufReset,
        InstallFertig,
        ResetFertig,
        KPDLesen_WaitAufPW,
        KPDLesen_WaitAufPara,
        KPDLesen_ParaFertig,
        KPDSchreiben_WaitAufPW,
        KPDSchreiben_WaitAufPara,
        KPDSchreiben_ParaWechsel,
        KPDSchreiben_ParaSchreiben,
        KPDSchreiben_ParaFertig,
        KPDSchreiben_ParaError,
        PYFStart,
        PYFInitPYF,
        PYFPollPYF,
        PYFPollFertig,
        PYFCheckFehlerNr,
        PYFError,
        PYFDemoDaten,
        IMLesen_1,
        IMFertig,
        IMDemoDaten,
        INTimer,
        APPSTART,
        PYFAB,
        READPASSWORT,
        READPASSWORTCANCELED,
        READLIVEPASSWORT,
        WriteShortSend,
        WriteLongBuffSend,
        WITHOUT,
        WithLogFileImage,
        XON_FC,
        Disconnect,
        eRefreshAllButtonClicked
    }
}
