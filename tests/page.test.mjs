// The page LottieShapeView plays in, opened from the build output in headless Chromium; the test
// stands in for the host's side of the bridge, the webHost object the Chromium wrapper binds.
import { test, before, after } from "node:test";
import assert from "node:assert/strict";
import { mkdtempSync, writeFileSync } from "node:fs";
import { tmpdir } from "node:os";
import { join } from "node:path";
import { pathToFileURL } from "node:url";
import { chromium } from "playwright-core";

const pageUrl = pathToFileURL(join(import.meta.dirname, "../src/bin/Debug/net48/Resource/web/lottieshape/index.html")).href;
const animationFile = join(mkdtempSync(join(tmpdir(), "lottie-page-")), "tiny.json");
writeFileSync(animationFile, JSON.stringify({ v: "5.7.4", fr: 30, ip: 0, op: 10, w: 10, h: 10, layers: [] }));
const animationUrl = pathToFileURL(animationFile).href;

let browser;
before(async () => {
    browser = await chromium.launch({
        executablePath: "/usr/bin/chromium",
        headless: true,
        args: ["--no-sandbox", "--allow-file-access-from-files", "--disable-background-networking",
            "--disable-component-update", "--disable-sync", "--no-first-run"]
    });
});
after(() => browser.close());

// Opens the page once it has posted "loaded"; posted(name) waits for the page's next post of that name.
async function openPage() {
    const page = await browser.newPage();
    const received = [];
    const waiting = {};
    const posted = name => new Promise(resolve => waiting[name] = resolve);
    await page.exposeFunction("hostCallBack", name => {
        received.push(name);
        waiting[name]?.();
    });
    await page.addInitScript(() => {
        window.webHost = { callBack: (name, data) => window.hostCallBack(name, data) };
    });
    const loaded = posted("loaded");
    await page.goto(pageUrl);
    await loaded;
    return { page, received, posted };
}

test("plays a loaded animation once and reports finish", async () => {
    const { page, received, posted } = await openPage();
    const finished = posted("finish");
    await page.evaluate(url => { Load(url, false); StartPlay("1"); }, animationUrl);
    await finished;
    assert.deepEqual(received, ["loaded", "finish"]);
});

test("a looping animation does not finish, and StopPlay goes back to the first frame", async () => {
    const { page, received } = await openPage();
    await page.evaluate(url => { Load(url, true); StartPlay("2"); }, animationUrl);
    await page.waitForFunction(() => animation.playCount >= 2);
    assert.deepEqual(await page.evaluate(() => { StopPlay(); return [animation.isPaused, animation.currentFrame]; }), [true, 0]);
    assert.deepEqual(received, ["loaded"]);
});
