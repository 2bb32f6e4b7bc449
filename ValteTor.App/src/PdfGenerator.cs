using System;
using System.Collections.Generic;
using System.Drawing; // For image loading and dimensions
using System.Drawing.Imaging; // For image format
using System.IO;
using System.Linq; // For sorting and Enumerability
using System.Text;
using Newtonsoft.Json;
using PdfSharp.Drawing; // For drawing operations (XGraphics, XFont, XBrush, XPen, XImage)
using PdfSharp.Pdf; // For PDF document creation

namespace ValteTor.App;

/**
 * @class PdfGenerator
 * @brief JSON 데이터와 원본 이미지로부터 번역 노트가 오버레이된 PDF 문서를 생성합니다.
 * @details
 * 이 클래스는 PdfSharp 라이브러리를 사용하여 원본 이미지를 배경으로 깔고,
 * JSON 데이터에 포함된 번역된 텍스트를 해당 원본 이미지 위의 지정된 위치에 오버레이하여 새로운 PDF 문서를 생성합니다.
 * 번역된 텍스트는 반투명하거나 배경/테두리 스타일로 표시됩니다.
 */
public class PdfGenerator : IDisposable
{
    /// @brief 노트(텍스트 블록) 주변 패딩
    private const double NOTE_PADDING = 3;

    /// @brief 반투명한 노트 배경 브러시
    private static readonly XBrush NoteBackgroundBrush = new XSolidBrush(XColor.FromArgb(128, XColors.LightYellow));
    /// @brief 노트 테두리 펜
    private static readonly XPen NoteBorderPen = new XPen(XColors.LightGray, 0.5);
    /// @brief 노트 텍스트 폰트
    private static readonly XFont NoteFont = new XFont("맑은 고딕", 8);
    /// @brief 노트 텍스트 브러시
    private static readonly XBrush NoteTextBrush = XBrushes.Gray;

    /// @brief PDF 문서 객체
    private PdfDocument? _document;

    /// @brief 객체 해제 여부를 추적하는 플래그
    private bool _disposed = false;

    /**
     * @brief PdfGenerator 클래스의 새 인스턴스를 초기화합니다.
     * @details 초기화 중 PdfDocument 인스턴스를 생성하고 기본 정보(제목, 작성자)를 설정합니다.
     */
    public PdfGenerator()
    {
        _document = new PdfDocument();
        _document.Info.Title = "Generated OCR Document with Translucent Notes";
        _document.Info.Author = "Simula AI Mentor";
    }

    /**
 * @brief 단일 페이지 추가 (JSON 데이터 + 원본 이미지) 및 번역 텍스트 오버레이 (반투명 스타일)
 * @param jsonString 해당 페이지에 대한 분석 결과가 포함된 JSON 문자열.
 * @param originalImagePath 해당 페이지에 사용할 원본 이미지 파일의 경로.
 * @param useTransparentOverlay 텍스트 배경을 완전히 투명하게 할지 여부 (true/false)
 * @return bool 페이지 추가 성공 여부.
 * @details
 * 전체 프로세스:
 * **1단계**: JSON 문자열 파싱하여 JsonData 객체 얻기
 * **2단계**: JSON 유효성 검사 (Elements.TextGroups 존재 여부)
 * **3단계**: 원본 이미지 파일 존재 여부 확인
 * **4단계**: JSON의 ImageSize 정보 가져오기
 * **5단계**: 원본 이미지 로드 및 크기 확인
 * **6단계**: PDF 페이지 추가 및 A4 너비 기준으로 이미지 비율에 맞춰 설정
 * **7단계**: PDF 페이지 그리기 (원본 이미지 배경, 텍스트 오버레이)
 * **8단계**: 모든 TextGroup 및 Paragraph 정보를 리스트로 평탄화
 * **9단계**: OCR Y 위치(BBox.Y)를 기준으로 리스트 정렬
 * **10단계**: 정렬된 문단 순서대로 순회하며 텍스트 오버레이 생성 (DrawNote 메서드 호출)
 * **11단계**: 성공 시 true 반환, 예외 발생 시 false 반환
 */
    public bool AddPageFromJson(string jsonString, string originalImagePath,
    bool useTransparentOverlay = false)
    {
        if (_disposed)
        {
            throw new ObjectDisposedException(nameof(PdfGenerator));
        }
        if (_document == null)
        {
            throw new InvalidOperationException("PdfDocument is not initialized.");
        }

        try
        {
            // *************************************************************
            // 1단계: JSON 문자열 파싱
            // 역할: JSON 형식의 문자열(`jsonString`)을 C# 객체(`JsonData`)로 변환합니다.
            // 필요성: 이후 단계에서 JSON 데이터의 내용을 쉽게 접근하고 사용하기 위함입니다.
            // \Modules\MdleModels.cs 파일의 'JsonData' 클래스 정의를 참조하며, Newtonsoft.Json 라이브러리를 사용합니다.
            // *************************************************************
            var json = JsonConvert.DeserializeObject<JsonData>(jsonString);

            // *************************************************************
            // 2단계: JSON 유효성 검사
            // 역할: 파싱된 JSON 객체가 텍스트 그룹을 포함하는지 확인합니다.
            // 필요성: 데이터 무결성을 확인하고, 예상치 못한 JSON 구조로 인한 오류를 방지하기 위함입니다.
            // Null 조건부 연산자(`?.`)를 사용하여 안전하게 접근합니다.
            // *************************************************************
            if (json?.Elements?.TextGroups == null)
            {
                return false;
            }
            // *************************************************************
            // 3단계: 원본 이미지 파일 존재 여부 확인
            // 역할: 배경으로 사용할 원본 이미지 파일이 실제로 존재하는지 확인합니다.
            // 필요성: 존재하지 않는 파일을 로드하려 시도할 때 발생하는 예외를 사전에 방지하기 위함입니다.
            // *************************************************************
            if (!File.Exists(originalImagePath))
            {
                return false;
            }

            // *************************************************************
            // 4단계: JSON의 원본 이미지 크기 정보 가져오기
            // 역할: OCR 좌표 변환의 기준이 되는 원본 이미지의 폭과 높이를 JSON 메타데이터에서 읽습니다.
            // 필요성: OCR 좌표는 JSON에 기록된 이미지 크기를 기준으로 하므로, 유효한 값이 있으면 이를 우선 사용합니다.
            // 비정상적인 크기 값(0 이하)은 유효하지 않은 것으로 처리합니다.
            // *************************************************************
            double elementWidth = json.Metadata?.ImageSize?.Width ?? 0;
            double elementHeight = json.Metadata?.ImageSize?.Height ?? 0;
            bool jsonHasValidImageSize = elementWidth > 0 && elementHeight > 0;

            // *************************************************************
            // 5단계: 원본 이미지 로드 및 크기 확인
            // 역할: 원본 이미지 파일을 로드하여 실제 크기를 확인합니다.
            // 필요성: JSON 메타데이터에 크기 정보가 없거나 유효하지 않을 경우 실제 이미지 크기를 사용하기 위함입니다.
            // `System.Drawing.Bitmap` 클래스를 사용하여 이미지를 로드합니다.
            // *************************************************************
            using Bitmap originalImage = new Bitmap(originalImagePath);
            int imgWidthPixels = originalImage.Width;
            int imgHeightPixels = originalImage.Height;

            if (imgWidthPixels <= 0 || imgHeightPixels <= 0)
            {
                return false;
            }

            // *************************************************************
            // 6단계: PDF 페이지 추가 및 크기 설정
            // 역할: 새로운 PDF 페이지를 추가하고 페이지 너비를 A4 너비로, 높이를 원본 이미지 비율에 맞춰 설정합니다.
            // 필요성: 이미지의 원본 비율을 유지하면서 일정한 페이지 너비를 제공하기 위함입니다.
            // *************************************************************
            double originalImgWidth = jsonHasValidImageSize ? elementWidth : imgWidthPixels;
            double originalImgHeight = jsonHasValidImageSize ? elementHeight : imgHeightPixels;

            PdfPage page = _document.AddPage();

            double pageWidthPoints = 595; // A4 기준 너비
            double pageHeightPoints = pageWidthPoints / originalImgWidth * originalImgHeight;

            page.Width = XUnit.FromPoint(pageWidthPoints);
            page.Height = XUnit.FromPoint(pageHeightPoints);

            // OCR 좌표를 페이지 포인트 좌표로 변환하는 계수
            double coordinateScaleFactor = page.Width.Point / originalImgWidth;

            // *************************************************************
            // 7단계: PDF 페이지 그리기
            // 역할: XGraphics 객체를 사용하여 PDF 페이지에 배경 이미지를 그리고 텍스트를 오버레이합니다.
            // 필요성: 실제 문서의 시각적 내용을 생성하는 PdfSharp 그리기 기능 사용에 필요합니다.
            // *************************************************************
            using XGraphics gfx = XGraphics.FromPdfPage(page);

            try
            {
                // 원본 이미지를 배경으로 그리기 (메모리 스트림에서 처리)
                using (var imageStream = new MemoryStream())
                {
                    originalImage.Save(imageStream, ImageFormat.Png); // 문서 자체의 이미지에 손실을 줄이도록 Png 포맷으로 스트림에 저장
                    imageStream.Position = 0;

                    using (XImage xImage = XImage.FromStream(imageStream))
                    {
                        gfx.DrawImage(xImage, 0, 0, page.Width, page.Height); // 페이지 크기에 맞춰 배경 이미지를 그립니다.
                    }
                }
            }
            catch (Exception)
            {
                // 배경 이미지 그리기 실패 시 텍스트만 그리도록 계속 진행
            }

            // *************************************************************
            // 8단계: 모든 TextGroup 및 Paragraph 정보를 리스트로 평탄화
            // 역할: 중첩된 JSON 구조(TextGroup 안의 Paragraph)를 순회하며 모든 Paragraph와 필요한 정보를 하나의 리스트에 담습니다.
            // 필요성: 나중에 전체 문단을 OCR 순서(Y 좌표 기준)대로 정렬하기 위한 준비 과정입니다. 원본 JSON 배열 순서에 의존하지 않습니다.
            // *************************************************************
            var allParagraphsWithInfo = new List<PdfElement>();

            foreach (var group in json.Elements.TextGroups)
            {
                foreach (var paragraph in group.Paragraphs)
                {
                    if (!string.IsNullOrEmpty(paragraph.Content))
                    {
                        allParagraphsWithInfo.Add(new PdfElement
                        {
                            Type = ElementType.Paragraph,
                            BBox = paragraph.BoundingBox,
                            OriginalParagraph = paragraph, // 원본 객체 참조 저장
                            ParentGroup = group // 혹시 그룹 정보 필요 시 저장
                        });
                    }
                }
            }

            // *************************************************************
            // 9단계: OCR Y 위치(BBox.Y)를 기준으로 리스트 정렬
            // 역할: 평탄화된 리스트를 Paragraph의 BBox.Y 값(OCR에서 반환된 원본 픽셀 Y 좌표)을 기준으로 오름차순 정렬합니다.
            // 필요성: PDF 페이지에 번역 노트를 시각적으로 자연스러운 순서(위에서 아래)로 그리기 위함입니다.
            // 정렬은 원본 OCR 픽셀 좌표 기준입니다.
            // *************************************************************
            var sortedParagraphs = allParagraphsWithInfo.OrderBy(el => el.BBox.Y).ToList();

            // *************************************************************
            // 10단계: 정렬된 문단 순서대로 순회하며 텍스트 노트 그리기
            // 역할: Y값 기준으로 정렬된 리스트의 각 Paragraph를 순서대로 방문하여, 해당 Paragraph의 번역 텍스트를 페이지에 그립니다.
            // 필요성: 최종 PDF에 OCR 순서에 따른 번역 텍스트 노트를 오버레이하는 핵심 단계입니다.
            // 페이지 그리기에 사용하는 x, y 좌표는 OCR 픽셀 좌표(Paragraph.BBox)를 페이지 포인트 좌표로 변환하여 계산합니다.
            // *************************************************************
            foreach (var element in sortedParagraphs)
            {
                var paragraph = element.OriginalParagraph; // 원본 Paragraph 객체
                var bbox = paragraph.BoundingBox; // JSON 원본 BBox 값

                // OCR 픽셀 좌표 (bbox)에 페이지 그리기용 변환 계수를 곱하여 페이지 포인트 좌표 계산
                double noteX = bbox.X * coordinateScaleFactor;
                double noteY = bbox.Y * coordinateScaleFactor;
                double noteMaxLineWidth = bbox.Width * coordinateScaleFactor - NOTE_PADDING * 2;
                if (noteMaxLineWidth <= 0)
                {
                    noteMaxLineWidth = 10;
                }

                // 번역 텍스트 노트 그리기 (DrawNote 메서드 호출)
                // 변환된 페이지 좌표(noteX, noteY), 노트 최대 폭, 번역 텍스트, 오버레이 방식을 전달
                DrawNote(gfx, noteX, noteY, noteMaxLineWidth, paragraph.Content, useTransparentOverlay); // 마지막 인자로 전달
            }

            return true; // 페이지 생성 성공

        }
        catch (Exception)
        {
            // 페이지 생성 실패 시 예외를 던지지 않고 실패를 반환
            return false;
        }
    }

    /**
 * @brief 완성된 문서를 지정된 경로에 PDF 파일로 저장합니다.
 * @param outputPdfPath PDF 파일을 저장할 전체 경로.
 * @return bool 저장 성공 여부.
 * @details 루프에서 페이지 단위로 처리하므로, 문서는 한번만 저장합니다.
 */
    public bool SaveDocument(string outputPdfPath)
    {
        if (_disposed)
        {
            throw new ObjectDisposedException(nameof(PdfGenerator));
        }
        if (_document.PageCount == 0)
        {
            return false;
        }

        try
        {
            string? outputDir = Path.GetDirectoryName(outputPdfPath);
            if (!string.IsNullOrEmpty(outputDir) && !Directory.Exists(outputDir))
            {
                Directory.CreateDirectory(outputDir);
            }

            _document.Save(outputPdfPath);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /**
 * @brief 노트 형태의 텍스트 UI를 PDF에 그립니다.
 * @param gfx PDF 그래픽 객체.
 * @param x 텍스트 노트의 좌상단 X 좌표.
 * @param y 텍스트 노트의 좌상단 Y 좌표.
 * @param maxLineWidth 텍스트를 줄바꿈할 수 있는 최대 폭.
 * @param text 표시할 텍스트.
 * @param useTransparentOverlay 텍스트 배경을 완전히 투명하게 할지 여부 (true/false)
 * @details 텍스트는 지정된 폭(`maxLineWidth`)에 맞게 단어 단위로 줄바꿈됩니다.
 */

    private void DrawNote(XGraphics gfx, double x, double y, double maxLineWidth, string text, bool useTransparentOverlay = true)
    {
        if (string.IsNullOrEmpty(text) || maxLineWidth <= 0)
        {
            return;
        }

        List<string> lines = new List<string>();
        string[] words = text.Split(new[] { ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

        if (words.Length == 0)
        {
            return;
        }

        StringBuilder currentLine = new StringBuilder();
        double currentLineWidth = 0;

        double spaceWidth;
        try { spaceWidth = gfx.MeasureString(" ", NoteFont).Width; } catch { spaceWidth = 3; };


        foreach (string word in words)
        {
            if (string.IsNullOrEmpty(word))
            {
                continue;
            }

            double wordWidth;
            try
            {
                wordWidth = gfx.MeasureString(word, NoteFont).Width;
            }
            catch
            {
                continue;
            }

            if (wordWidth > maxLineWidth && word.Length > 1)
            {
                if (currentLine.Length > 0)
                {
                    lines.Add(currentLine.ToString());
                    currentLine.Clear();
                }

                StringBuilder tempLine = new StringBuilder();
                double tempLineWidth = 0;
                for (int i = 0; i < word.Length; i++)
                {
                    char c = word[i];
                    string charString = c.ToString();
                    double charWidth;
                    try { charWidth = gfx.MeasureString(charString, NoteFont).Width; } catch { continue; };

                    if (charWidth > maxLineWidth && tempLine.Length == 0)
                    {
                        lines.Add(charString);
                    }
                    else if (tempLineWidth + charWidth <= maxLineWidth)
                    {
                        tempLine.Append(c);
                        tempLineWidth += charWidth;
                    }
                    else
                    {
                        if (tempLine.Length > 0)
                        {
                            lines.Add(tempLine.ToString());
                        }

                        tempLine.Clear();
                        tempLine.Append(c);
                        tempLineWidth = charWidth;
                    }
                }

                if (tempLine.Length > 0)
                {
                    lines.Add(tempLine.ToString());
                }
                currentLineWidth = 0;
            }
            else if (currentLine.Length > 0 && currentLineWidth + spaceWidth + wordWidth > maxLineWidth)
            {
                lines.Add(currentLine.ToString());
                currentLine.Clear();
                currentLine.Append(word);
                currentLineWidth = wordWidth;
            }
            else
            {
                if (currentLine.Length > 0)
                {
                    currentLine.Append(" ");
                    currentLineWidth += spaceWidth;
                }

                currentLine.Append(word);
                currentLineWidth += wordWidth;
            }
        }

        if (currentLine.Length > 0)
        {
            lines.Add(currentLine.ToString());
        }

        if (lines.Count == 0)
        {
            return;
        }

        double boxHeight = 0;
        double boxWidth = 0;
        double effectiveLineHeight = 0;

        try
        {
            effectiveLineHeight = NoteFont.GetHeight(gfx);
            if (effectiveLineHeight <= 0)
            {
                effectiveLineHeight = NoteFont.Size * 1.2;
                if (effectiveLineHeight <= 0)
                {
                    effectiveLineHeight = 12;
                }
            }

            boxHeight = lines.Count * effectiveLineHeight;

            // 배열에 요소가 없으면 InvalidOperationException
            if (lines.Any())
            {
                boxWidth = lines.Max(line =>
                {
                    try
                    {
                        var lineSize = gfx.MeasureString(line, NoteFont);
                        return lineSize.Width;
                    }
                    catch
                    {
                        return 0;
                    }
                });
            }
            else
            {
                boxWidth = 0;
            }

            if (boxWidth <= 0)
            {
                boxWidth = maxLineWidth;
            }
        }
        catch
        {
            effectiveLineHeight = NoteFont.Size * 1.2;
            if (effectiveLineHeight <= 0)
            {
                effectiveLineHeight = 12;
            }

            boxHeight = lines.Count * effectiveLineHeight;
            boxWidth = maxLineWidth;
        }

        XRect noteRect = new XRect(x, y, boxWidth + NOTE_PADDING * 2, boxHeight + NOTE_PADDING * 2);

        try
        {
            if (!useTransparentOverlay)
            {
                gfx.DrawRectangle(NoteBackgroundBrush, noteRect);
                gfx.DrawRectangle(NoteBorderPen, noteRect);
            }
        }
        catch (Exception)
        {
            // 사각형 그리기 실패 시 무시
        }

        XBrush textBrushToUse;
        if (useTransparentOverlay)
        {
            // 투명 텍스트 브러시 생성
            // 알파 채널 0 (완전 투명) 설정
            // XColor 생성 시 Gray 색을 빌려와 알파값만 0으로 설정
            textBrushToUse = new XSolidBrush(XColor.FromArgb(0, XColors.Gray)); // Fully transparent text brush
        }
        else
        {
            textBrushToUse = NoteTextBrush; // Original text brush
        }

        double currentY = y + NOTE_PADDING;
        for (int i = 0; i < lines.Count; i++)
        {
            string line = lines[i];
            double textX = x + NOTE_PADDING;

            try
            {
                gfx.DrawString(line, NoteFont, textBrushToUse, textX, currentY, XStringFormats.TopLeft);
                currentY += effectiveLineHeight;
            }
            catch (Exception)
            {
                currentY += effectiveLineHeight;
            }
        }
    }

    /**
     * @brief PdfGenerator 클래스의 소멸자.
     * @details Dispose 메서드를 명시적으로 호출하지 않은 경우 GC가 객체를 수집할 때 호출됩니다.
     * @see Dispose(bool disposing)
     */
    ~PdfGenerator()
    {
        Dispose(false);
    }

    /**
     * @brief 관리되지 않는 리소스(PdfDocument)들을 해제합니다.
     * @param disposing true인 경우 명시적으로 호출되어 관리되는 리소스도 해제합니다. false인 경우 소멸자에서 호출되어 관리되는 리소스는 해제하지 않습니다.
     */
    protected virtual void Dispose(bool disposing)
    {
        if (!_disposed)
        {
            if (disposing)
            {
                // 명시적으로 null로 설정하여 메모리 해제를 돕습니다.
                if (_document != null)
                {
                    _document = null;
                }
            }
            _disposed = true;
        }
    }

    /**
     * @brief PdfGenerator 클래스의 리소스를 해제합니다.
     * @details PdfDocument 객체를 정리하고 GC가 종료자를 호출하지 않도록 합니다. `using` 문과 함께 사용하는 것이 권장됩니다.
     */
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
