namespace Quaretix.ValleTra.DataExchange
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.IO.Win32;
  using System.Text;
  using System.Xml;
  using System.Xml.Xsl;

  using Quaretix.ValleTra.DataTransfer;
  using Quaretix.ValleTra.Misc.General;

  #region BeforeTransformation
  /// <summary>
  /// Argumenty události BeforeTransformation. Definuje proměnnou Cancel, která v případě, že se nastaví na true,
  /// způsobý přerušení zpracování a ukončení Worker.ProcessTransformations s návratovým kódem EnumFinishState.CANCELLED.
  /// </summary>
  class BeforeTransformationEventArgs:EventArgs
  {
    public String TransformationName;
    public Boolean Cancel;

    public BeforeTransformationEventArgs(String TransformationName)
    { this.TransformationName = TransformationName; }
  }
  #endregion BeforeTransformation

  #region AfterTransformation
  /// <summary>
  /// Argumenty události AfterTransformation
  /// </summary>
  class AfterTransformationEventArgs:EventArgs
  {
    public EnumFinishState State;

    public AfterTransformationEventArgs(EnumFinishState State)
    { this.State = State; }
  }
  #endregion AfterTransformation

  /// <summary>
  /// Worker pro provádění XSL transformací v exportním procesu.
  /// </summary>
  class XslTransformWorker
  {
    #region Public events

    /// <summary>
    /// Událost volaná před každou XSL transformací. V handleru lze změnit stav proměnné Cancel, čímž zajistíte přerušení metody ProcessTransformations
    /// s návratovým kódem EnumFinishState.CANCELLED.
    /// </summary>
    public event BeforeTransformationDelegate BeforeTransformation;
    /// <summary>
    /// Událost volaná po každé XSL Transformaci.
    /// </summary>
    public event AfterTransformationDelegate AfterTransformation;

    #endregion Public events

    #region TransformFile

    /// <summary>
    /// Provede jednu transformaci
    /// </summary>
    /// <param name="TransformationData">Konfigurace transformace</param>
    /// <returns>Hlavní návratový kód transformace</returns>
    private EnumFinishState TransformFile(XslTransformationData TransformationData)
    {
      // Returns SKIPPED when the data is null or any of the three paths is empty. Any exception is
      // stored in Error and yields ABORT.
      String inputFile, transformTemplateFile, outputFile, outputDir;
      XsltArgumentList argsList;
      XslCompiledTransform transform;
      XsltSettings settings;

      //Zakaždé čistíme chybu a zprávy
      Messages.Clear();
      Error = null;

      try
      {
        // transformaci provadime pouze je-li specifikovano
        if (TransformationData != null)
        {
          if (String.IsNullOrEmpty(TransformationData.InputFile) || String.IsNullOrEmpty(TransformationData.TransformationTemplate) || String.IsNullOrEmpty(TransformationData.OutputFile))
            return EnumFinishState.SKIPPED;

          //Složení cest k souborům
          if (String.IsNullOrEmpty(XslInputDir) || Path.IsPathRooted(TransformationData.InputFile))
            inputFile = TransformationData.InputFile;
          else
            inputFile = Path.Combine(XslInputDir, TransformationData.InputFile);

          // Each path is used as given when it is rooted or its base directory is unset; otherwise
          // it is joined, e.g. C:\xsl and a.xsl give C:\xsl\a.xsl.
          if (String.IsNullOrEmpty(XslTransformationTemplatesDir) || Path.IsPathRooted(TransformationData.TransformationTemplate))
            transformTemplateFile = TransformationData.TransformationTemplate;
          else
            transformTemplateFile = Path.Combine(XslTransformationTemplatesDir, TransformationData.TransformationTemplate);

          if (String.IsNullOrEmpty(XslOutputDir) || Path.IsPathRooted(TransformationData.OutputFile))
            outputFile = TransformationData.OutputFile;
          else
            outputFile = Path.Combine(XslOutputDir, TransformationData.OutputFile);

          //cesta k zadanému souboru
          outputDir = Path.GetDirectoryName(outputFile);


           // The output folder must exist before the StreamWriter opens the file.
           if (!DirectoryFunctions.Exists(outputDir, AllowLongPathNames))
          {
            DirectoryFunctions.CreateDirectory(outputDir, AllowLongPathNames);
          }

          // A case-insensitive text comparison keeps the input from being overwritten; other
          // spellings of the same path are not detected.
          if (String.Compare(inputFile, outputFile, true) == 0)
            throw new Exception("Zdroj a cil transformace nemohou byt shodne: " + inputFile);

          //Argumenty pro šablonu
          argsList = new XsltArgumentList();

          // registrace parametru
          if (TransformationData.TemplateParams != null)
            foreach (XsltParam param in TransformationData.TemplateParams)
              argsList.AddParam(param.Name, param.Namespace, param.Value);

          // registrace externich objektu
          if (TransformationData.ExtensionObjects != null)
            foreach (XsltExtensionObject extOjb in TransformationData.ExtensionObjects)
              argsList.AddExtensionObject(extOjb.Namespace, extOjb.ExtensionObject);

          // registrace transformace
          transform = new XslCompiledTransform();
          // Enables the document() function and embedded script in templates.
          settings = new XsltSettings(true, true);

          // XmlUrlResolver resolves includes and imports relative to the template file.
          transform.Load(transformTemplateFile, settings, new XmlUrlResolver());

          // registrace handleru
          XsltMessageEncounteredEventHandler handler = delegate(object sender, XsltMessageEncounteredEventArgs e)
          {
            // xsl:message texts are collected; the list is cleared per transformation, so only the
            // last one's messages remain.
            Messages.Add(e.Message);
          };
          argsList.XsltMessageEncountered += handler;

          try
          {
            // The output is written in code page 1250, replacing any existing file.
            using (StreamWriter mstrm = new StreamWriter(outputFile, false, Encoding.GetEncoding(1250)))
                transform.Transform(inputFile, argsList, mstrm);
          }
          finally
          {
            // The handler is detached even when Transform throws.
            argsList.XsltMessageEncountered -= handler;
          }

          return EnumFinishState.SUCCESS;
        }

        return EnumFinishState.SKIPPED;
      }

      catch (Exception e)
      {
        Error = e;
        return EnumFinishState.ABORT;
      }

    }
    #endregion TransformFile

    #region ProcessTransformations
    /// <summary>
    /// Proces volaný pro zpracování všech transformací konfigurovaných v seznamu XslTransformationList.
    /// </summary>
    /// <param name="XslTransformations">Seznam transformací ke zpracování</param>
    /// <returns>Hlavní návratový kód pro celý blok transformací</returns>
    public EnumFinishState ProcessTransformations(XslTransformationList XslTransformations)
    {
      // Stops at the first ABORT or CANCELLED; otherwise returns SUCCESS even if some items were
      // skipped.
      EnumFinishState finishState = EnumFinishState.UNDEFINED;
      bool Cancel;
      EnumFinishState subState;

      foreach (XslTransformationData transformationData in XslTransformations)
      {
        subState = EnumFinishState.UNDEFINED;
        try
        {
          OnBeforeTransformation(transformationData, out Cancel);
          if (Cancel)
            subState = EnumFinishState.CANCELLED;
          else
            subState = TransformFile(transformationData);
        }
        finally
        {
          // AfterTransformation fires for every item, with UNDEFINED if the before-handler or the
          // transform threw.
          OnAfterTransformation(subState);
        }

        //Urceni hlavniho navratoveho stavu
        if (finishState != EnumFinishState.WITHERRORS || (subState != EnumFinishState.SKIPPED && subState != EnumFinishState.SUCCESS))
        {
          // Once WITHERRORS is set, SKIPPED and SUCCESS do not replace it.
          finishState = subState;
        }

        //Preruseni prace v pripade errorstate, skipped nastane pri vynechani XSL transformace
        if (finishState == EnumFinishState.ABORT || finishState== EnumFinishState.CANCELLED)
          return finishState;
      }

      return EnumFinishState.SUCCESS;
    }
    #endregion ProcessTransformations

    #region Public Messages stream

    public readonly List<String> Messages = new List<String>();

    #endregion Public Messages stream

    #region Public Error stream

    public Exception Error = null;

    #endregion Public Error stream

    #region public Properties

    public bool AllowLongPathNames = false;

    public string XslInputDir;
    public string XslTransformationTemplatesDir;
    public string XslOutputDir;
    #endregion  public Properties

    #region Event puller

    private void OnBeforeTransformation(XslTransformationData Transformation, out bool Cancel)
    {
      if (BeforeTransformation != null)
      {
        // Transformation.Name is read here, so a null item throws before TransformFile's null
        // check.
        BeforeTransformationEventArgs args = new BeforeTransformationEventArgs(Transformation.Name);
        BeforeTransformation(this, args);

        Cancel = args.Cancel;
      }
      else
        Cancel = false;

    }

    private void OnAfterTransformation(EnumFinishState State)
    {
      if (AfterTransformation != null)
        AfterTransformation(this, new AfterTransformationEventArgs(State));
    }

    #endregion Event puller
  }
}
